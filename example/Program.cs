// The start, in the Unity player's place: builds the two scenes from the game's own components,
// runs the frames on the stand-in engine, reads the keys and redraws every object in the terminal.
using System;
using System.Diagnostics;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Registers the scene builders, queues MainMenu and loops forever: each pass turns waiting
// terminal keys into held KeyCodes, runs one engine frame with the time since the last one, and
// redraws a line per loaded object. The queued scene is built only at the end of Engine.Frame, so
// the first pass runs an empty frame and then builds the menu, whose scripts first run on the
// second pass.
Scenes.Register();
SceneManager.LoadScene("MainMenu");
Console.Clear();
var watch = Stopwatch.StartNew();
while (true)
{
    //a key read from the terminal is held for this frame
    Input.held.Clear();
    // Every press waiting since the last pass is read; the HashSet keeps one entry however often a
    // key repeated.
    while (Console.KeyAvailable)
    {
        var key = Console.ReadKey(true).Key;
        // Spacebar and Enter are renamed to KeyCode's Space and Return; other keys keep their
        // ConsoleKey name, so the arrows and G map directly, and a key with no KeyCode of that
        // name fails TryParse and is dropped.
        if (Enum.TryParse(key == ConsoleKey.Spacebar ? "Space" : key == ConsoleKey.Enter ? "Return" : key.ToString(), out KeyCode code))
        {
            Input.held.Add(code);
        }
    }
    Engine.Frame((float)watch.Elapsed.TotalSeconds);
    // Restarting right after the frame makes the sleep below see only the drawing time, while the
    // next deltaTime spans drawing, sleeping and reading keys.
    watch.Restart();

    // Moving the cursor home overwrites the last picture instead of scrolling; each line then
    // clears its own rest, so longer old text does not linger.
    Console.Write("\x1b[H");
    foreach (var o in Engine.objects)
    {
        if (Input.GetKey(KeyCode.G)) //selected while G is held, as in the editor
        {
            // Call does nothing on components that lack the method.
            Array.ForEach(o.GetComponents<MonoBehaviour>(), b => b.Call("OnDrawGizmosSelected"));
        }
        Vector3 p = o.transform.position, s = o.transform.localScale;
        var text = o.GetComponent<Text>();
        Console.Write($"{o.name,-16}({p.x:F0}, {p.y:F0}) scale ({s.x:F2}, {s.y:F2}) {o.GetComponent<SpriteRenderer>()?.color ?? text?.color} " +
            $"{text?.text} {(o.GetComponent<Animator>() is Animator a ? "state " + a.GetInteger("state") : "")}\x1b[K\n");
    }
    // Clears below the last line, for when a scene change leaves fewer objects than the last
    // picture.
    Console.Write("\x1b[J");
    if (Application.targetFrameRate > 0)
    {
        // At 60 frames a second a frame gets 1000 / 60 = 16 ms, so a pass that drew in 5 ms sleeps
        // 11 ms and a slower one sleeps 0; at the default -1 there is no wait.
        Thread.Sleep(Math.Max(0, 1000 / Application.targetFrameRate - (int)watch.ElapsedMilliseconds));
    }
}

public static class Scenes
{
    //the two scenes, as the editor would hold them, in screen units (1920 x 1080)
    public static void Register()
    {
        Engine.scenes["MainMenu"] = () =>
        {
            new GameObject("MainMenu").AddComponent<MainMenu>();
            Make("Title", 960, 540).AddComponent<Text>().text = "Alaric - Space to start";
        };
        Engine.scenes["Game"] = () =>
        {
            Make("GameEndText", 960, 600).AddComponent<Text>();

            var alaric = Make("Alaric", 400, 300, 8);
            alaric.AddComponent<Collider2D>().size = new Vector2(60, 100);
            alaric.AddComponent<Rigidbody2D>();
            alaric.AddComponent<Animator>();
            alaric.AddComponent<SpriteRenderer>();
            var player = alaric.AddComponent<Alaric>();
            player.speed = 600;
            player.health = 10;
            player.iFrameTime = 1;
            var attack = alaric.AddComponent<Attack>();
            attack.attackPos = alaric.transform;
            attack.attackRange = 150;
            attack.startTimeBtwnAttack = 0.5f;
            attack.damage = 1;
            // Alaric is on layer 8 and the gate on layer 9, so this mask of 1 << 9 and the
            // archer's 1 << 8 make each side's overlap queries find only the other.
            attack.whatIsEnemies = 1 << 9;

            var gate = Make("Gate", 1500, 400, 9);
            gate.AddComponent<Collider2D>().size = new Vector2(200, 400);
            gate.AddComponent<SpriteRenderer>();
            var gateHealth = gate.AddComponent<Gate>();
            gateHealth.health = 10;
            gateHealth.redTime = 0.25f;

            var archerObject = Make("Archer", 1600, 700);
            archerObject.AddComponent<Animator>();
            var archer = archerObject.AddComponent<Archer>();
            archer.arrow = Make("Arrow", 1600, 700);
            archer.target = Make("Target", 0, 800);
            archer.personBeingShot = alaric;
            archer.attackPos = archer.target.transform;
            archer.attackRange = new Vector2(100, 100);
            archer.damage = 1;
            archer.whatIsEnemies = 1 << 8;
            archer.startTimeBtwnAttack = 3;

            var taunt = Make("Taunt", 1600, 850);
            taunt.AddComponent<Text>();
            taunt.AddComponent<Talk>().timeBetweenShots = 4;
            var clock = Make("Clock", 960, 1050);
            clock.AddComponent<Text>();
            clock.AddComponent<Timer>();

            MakeHealthBar(alaric, 400, 420);
            MakeHealthBar(gate, 1500, 650);
        };
    }

    /// <summary>
    /// The GameObject constructor already adds it to Engine.objects; layer 0, the default, is in
    /// neither mask this scene uses.
    /// </summary>
    static GameObject Make(string name, float x, float y, int layer = 0)
    {
        var o = new GameObject(name) { layer = layer };
        o.transform.position = new Vector3(x, y);
        return o;
    }

    //the bar object, its child "Bar" that scales, and that one's child "BarSprite"
    static void MakeHealthBar(GameObject character, float x, float y)
    {
        var healthBar = Make(character.name + "HealthBar", x, y);
        healthBar.AddComponent<HealthBar>().character = character;
        var bar = Make("Bar", x, y);
        // Parenting only links the transforms for Transform.Find; a child does not follow its
        // parent here, so all three objects are given the same x, y.
        bar.transform.parent = healthBar.transform;
        var sprite = Make("BarSprite", x, y);
        sprite.transform.parent = bar.transform;
        sprite.AddComponent<SpriteRenderer>();
    }
}
