// The game played through the scenes as example/ registers them.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)] //the engine's state is static

public class GameTests
{
    /// <summary>
    /// The builder is run directly instead of through LoadScene, so the scene is ready without a
    /// frame; clearing first drops what an earlier test left, since Engine.objects is static.
    /// </summary>
    static void Load(string scene)
    {
        Scenes.Register();
        Engine.objects.Clear();
        Engine.scenes[scene]();
    }

    //frames of a fixed time, with these keys held in each
    static void Step(float deltaTime, int frames = 1, params KeyCode[] keys)
    {
        for (int i = 0; i < frames; i++)
        {
            Input.held.Clear();
            Input.held.UnionWith(keys);
            Engine.Frame(deltaTime);
        }
        // Clearing after the last frame means a direct call such as TakeDamage, or a later Step
        // without keys, sees no key held.
        Input.held.Clear();
    }

    /// <summary>
    /// GameObject.Find gives null for an unknown name, so this throws instead of returning null.
    /// </summary>
    static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();
    /// <summary>
    /// A state that was never set reads 0.
    /// </summary>
    static int State(Component c) => c.GetComponent<Animator>().GetInteger("state");

    [Fact]
    public void SpaceOnTheMainMenuLoadsTheGame()
    {
        // targetFrameRate is static, so it is reset to show that the menu's first frame sets it to
        // 60.
        Application.targetFrameRate = -1;
        Load("MainMenu");
        Step(0.25f);
        Assert.Equal(60, Application.targetFrameRate);
        Assert.Null(GameObject.Find("Alaric"));
        // The Game scene is built at the end of this same frame, so Alaric exists right after it.
        Step(0.25f, 1, KeyCode.Space);
        Assert.NotNull(GameObject.Find("Alaric"));
    }

    [Fact]
    public void ArrowsWalkAlaric()
    {
        Load("Game");
        var alaric = Find<Alaric>("Alaric");
        var start = alaric.transform.position;
        Step(0.25f, 1, KeyCode.RightArrow);
        // One 0.25 s frame at speed 600 moves him 150 units exactly; state is expected to be 1 in
        // a frame with a key and 0 in one without.
        Assert.Equal(start.x + alaric.speed * 0.25f, alaric.transform.position.x);
        Assert.Equal(1, State(alaric));
        Step(0.25f);
        Assert.Equal(0, State(alaric));

        //a diagonal scales each axis by sqrt(2)/2
        start = alaric.transform.position;
        Step(0.25f, 1, KeyCode.RightArrow, KeyCode.UpArrow);
        // 600 * 0.25 * sqrt(0.5) is about 106.07, compared to three decimal places since the
        // position is a float.
        Assert.Equal(alaric.speed * 0.25f * Math.Sqrt(0.5), alaric.transform.position.y - start.y, 3);

        //he stands still while his attack cools down
        Step(0.25f, 1, KeyCode.Space);
        start = alaric.transform.position;
        // This frame is only 0.25 s into the 0.5 s startTimeBtwnAttack, so the arrow key is
        // expected to move nothing.
        Step(0.25f, 1, KeyCode.RightArrow);
        Assert.Equal(start, alaric.transform.position);
    }

    [Fact]
    public void SpaceStrikesTheGateInReach()
    {
        Load("Game");
        var attack = Find<Attack>("Alaric");
        var gate = Find<Gate>("Gate");
        // cooldownFrames is 0.5 / 0.25 = 2.
        int health = gate.health, cooldownFrames = (int)(attack.startTimeBtwnAttack / 0.25f);
        attack.transform.position = gate.transform.position;
        Step(0.25f, 1, KeyCode.Space);
        Assert.Equal(health - attack.damage, gate.health);
        Assert.Equal(2, State(attack));

        //held Space strikes again only once startTimeBtwnAttack has passed, and state 2 lasts until then
        Step(0.25f, cooldownFrames, KeyCode.Space);
        Assert.Equal(2, State(attack));
        Assert.Equal(health - attack.damage, gate.health);
        // The two frames after the first strike add up to startTimeBtwnAttack, and only this third
        // frame of held Space takes a second point.
        Step(0.25f, 1, KeyCode.Space);
        Assert.Equal(health - 2 * attack.damage, gate.health);

        //a gate out of reach takes nothing
        attack.transform.position = new Vector3(gate.transform.position.x - 1000, gate.transform.position.y);
        // cooldownFrames + 1 frames is long enough for a new strike, so unchanged health shows a
        // miss, not a cooldown.
        Step(0.25f, cooldownFrames + 1, KeyCode.Space);
        Assert.Equal(health - 2 * attack.damage, gate.health);
    }

    [Fact]
    public void GateTurnsRedWhenHitAndFalls()
    {
        Load("Game");
        var gate = Find<Gate>("Gate");
        var sprite = gate.GetComponent<SpriteRenderer>();
        Step(0.25f);
        gate.TakeDamage(1);
        Assert.Equal(Color.red, sprite.color);
        // Half of redTime, 0.125 s, leaves the gate red; the second half, 0.25 s in all, turns it
        // white.
        Step(gate.redTime / 2);
        Assert.Equal(Color.red, sprite.color);
        Step(gate.redTime / 2);
        Assert.Equal(Color.white, sprite.color);

        // Taking all remaining health ends the game; after two more frames the win text is
        // expected and the gate stays red.
        gate.TakeDamage(gate.health);
        Step(gate.redTime / 2);
        Step(gate.redTime);
        Assert.Equal(("You Win!", Color.blue), (Find<Text>("GameEndText").text, Find<Text>("GameEndText").color));
        Assert.Equal(Color.red, sprite.color);
    }

    [Fact]
    public void ArrowHitsAlaricWhereTheTargetMeetsHim()
    {
        Load("Game");
        var alaric = Find<Alaric>("Alaric");
        var archer = Find<Archer>("Archer");
        var target = archer.target.transform;
        // With startTimeBtwnAttack 3, half is 96 frames of 1/64 s, or 1.5 s.
        int health = alaric.health, half = (int)(archer.startTimeBtwnAttack * 32); //frames of 1/64 s in half a shot
        Step(1 / 64f, half);
        Assert.InRange(target.position.x - alaric.transform.position.x, -150, 100);
        Assert.InRange(target.position.y - alaric.transform.position.y, -125, 125);
        // Standing on the target puts him inside the box centred there when the shot lands at the
        // end of the second half.
        alaric.transform.position = target.position;
        Step(1 / 64f, half);
        Assert.Equal(health - archer.damage, alaric.health);
        // After the shot the target is back at (0, 800), and state is 1 for that frame and 0 in
        // the next.
        Assert.Equal(new Vector3(0, 800), target.position);
        Assert.Equal(1, State(archer));
        Step(1 / 64f);
        Assert.Equal(0, State(archer));

        //the next arrow lands away from him
        Step(1 / 64f, half);
        // With the stub's OverlapBoxAll, the 100 x 100 box meets his 60 x 100 collider only within
        // (100 + 60) / 2 = 80 in x, so 500 away is a miss.
        alaric.transform.position = new Vector3(target.position.x + 500, target.position.y);
        Step(1 / 64f, half);
        Assert.Equal(health - archer.damage, alaric.health);
    }

    [Fact]
    public void AlaricTakesDamageOutsideHisIFrames()
    {
        Load("Game");
        var alaric = Find<Alaric>("Alaric");
        var sprite = alaric.GetComponent<SpriteRenderer>();
        int health = alaric.health;
        Step(0.25f);
        alaric.TakeDamage(1); //iFrameTime also runs from the start
        Assert.Equal(health, alaric.health);
        // Stepping iFrameTime, 1 s, uses up the invulnerable time from the start, so the next hit
        // counts and turns his sprite red.
        Step(alaric.iFrameTime);
        alaric.TakeDamage(1);
        Assert.Equal(health - 1, alaric.health);
        Assert.Equal(Color.red, sprite.color);
        alaric.TakeDamage(1); //a second hit within iFrameTime takes nothing
        Assert.Equal(health - 1, alaric.health);
        Step(alaric.iFrameTime);
        Assert.Equal(Color.white, sprite.color);

        // All his health gone shows Game Over! in red after one frame, and his sprite is expected
        // to stay red.
        alaric.TakeDamage(alaric.health);
        Step(0.25f);
        Assert.Equal(("Game Over!", Color.red), (Find<Text>("GameEndText").text, Find<Text>("GameEndText").color));
        Assert.Equal(Color.red, sprite.color);
    }

    [Fact]
    public void HealthBarsFollowHealth()
    {
        Load("Game");
        var alaric = Find<Alaric>("Alaric");
        var gate = Find<Gate>("Gate");
        var gateBar = Find<HealthBar>("GateHealthBar");
        var bar = gateBar.transform.Find("Bar");
        int alaricHealth = alaric.health, gateHealth = gate.health;
        // Only Alaric needs this wait for his hit to count; the gate's two hits with no frame
        // between both count.
        Step(alaric.iFrameTime);
        alaric.TakeDamage(1);
        gate.TakeDamage(1);
        gate.TakeDamage(1);
        Step(0.25f);
        // Bar scale is health over starting health after a frame: 9 / 10 for Alaric and 8 / 10 for
        // the gate.
        Assert.Equal((float)(alaricHealth - 1) / alaricHealth, GameObject.Find("AlaricHealthBar").transform.Find("Bar").localScale.x);
        Assert.Equal((float)(gateHealth - 2) / gateHealth, bar.localScale.x);

        // SetSize and SetColor act at once, without a frame, on Bar and its child BarSprite.
        gateBar.SetSize(0.5f);
        gateBar.SetColor(Color.blue);
        Assert.Equal(0.5f, bar.localScale.x);
        Assert.Equal(Color.blue, bar.Find("BarSprite").GetComponent<SpriteRenderer>().color);
    }

    [Fact]
    public void TauntsComeAndGo()
    {
        Load("Game");
        var talk = Find<Talk>("Taunt");
        var bubble = Find<Text>("Taunt");
        Step(0.25f);
        Assert.NotEqual("", bubble.text);
        // After 8 frames in all, 2 s, the bubble is empty; the next 16 - 7 = 9 frames bring the
        // total to 17, or 4.25 s, by which a new taunt shows.
        Step(0.25f, 7);
        Assert.Equal("", bubble.text);
        Step(0.25f, (int)(talk.timeBetweenShots * 4) - 7);
        Assert.NotEqual("", bubble.text);

        //after the end the bubble empties and no new taunt comes
        Find<Gate>("Gate").TakeDamage(Find<Gate>("Gate").health);
        // One frame for the end to take effect, then a full timeBetweenShots and one more frame
        // with no new taunt.
        Step(0.25f);
        Step(talk.timeBetweenShots);
        Step(0.25f);
        Assert.Equal("", bubble.text);
    }

    [Fact]
    public void ClockCountsUntilTheEndAndReturnRestarts()
    {
        Load("Game");
        var clock = Find<Text>("Clock");
        var alaric = Find<Alaric>("Alaric");
        var gate = Find<Gate>("Gate");
        // 1000 health keeps arrows from ending the game during the 65 s stepped below.
        alaric.health = 1000; //no arrow ends this game
        // 36 frames of 0.25 s are 9 s, shown as 0:09; 4 more make 10 s; 220 more make 65 s, shown
        // as 1:05.
        Step(0.25f, 36);
        Assert.Equal("0:09", clock.text);
        Step(0.25f, 4);
        Assert.Equal("0:10", clock.text);
        Step(0.25f, 220, KeyCode.Return); //Return during play does nothing
        Assert.Equal("1:05", clock.text);

        //once GameEndText has text, nobody walks, Space strikes nothing and the clock stops
        gate.TakeDamage(gate.health);
        Step(0.25f);
        alaric.transform.position = gate.transform.position;
        // Eight frames, 2 s, with RightArrow and Space held must change neither his position, the
        // gate's zero health nor the clock.
        Step(0.25f, 8, KeyCode.RightArrow, KeyCode.Space);
        Assert.Equal(gate.transform.position, alaric.transform.position);
        Assert.Equal(0, gate.health);
        Assert.Equal("1:05", clock.text);

        // Return after the end loads MainMenu at the end of this frame.
        Step(0.25f, 1, KeyCode.Return);
        Assert.NotNull(GameObject.Find("MainMenu"));
    }

    [Fact]
    public void GizmosDrawTheRangesInRed()
    {
        Load("Game");
        Step(0.25f);
        var attack = Find<Attack>("Alaric");
        var archer = Find<Archer>("Archer");
        var error = Console.Error;
        var log = new StringWriter();
        // The stub Gizmos write to Console.Error, so it is swapped for a StringWriter and put back
        // before the asserts.
        Console.SetError(log);
        attack.Call("OnDrawGizmosSelected");
        archer.Call("OnDrawGizmosSelected");
        Console.SetError(error);
        Assert.Contains($"DrawWireSphere {attack.attackPos.position} {attack.attackRange} {Color.red}", log.ToString());
        // The cast makes the expected size print as a Vector3 with z 0, as DrawWireCube formats
        // it.
        Assert.Contains($"DrawWireCube {archer.attackPos.position} {(Vector3)archer.attackRange} {Color.red}", log.ToString());
    }
}
