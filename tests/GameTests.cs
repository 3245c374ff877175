/*
 * Drives the example game through Game.Do commands and checks the engine's objects, the logged
 * sounds and the saved profile file. Each test gets a fresh temporary folder as persistentDataPath
 * and captures console output before Game.Start boots Home, so the profile file lands in that
 * folder and the Debug.Log lines land in log. Play runs commands in order and keeps only the last
 * state line; Find, LastTrigger and Saved read the active objects, an Animator's latest trigger
 * and the JSON profile.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// Through the example's scenes and commands. The engine's state is static: the tests run one at a time, all in this class.
public class GameTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so each test starts with an empty folder and no
    /// profile from another test.
    /// </summary>
    readonly string folder = Directory.CreateTempSubdirectory().FullName;
    readonly StringWriter log = new StringWriter();

    public GameTests()
    {
        // Must come before Game.Start, because the profile file already exists once booting Home
        // returns.
        Application.persistentDataPath = folder;
        Console.SetOut(log);
        Game.Start();
    }

    /// <summary>
    /// Aggregate throws away the earlier results, so only the state after the last command is
    /// returned.
    /// </summary>
    static string Play(params string[] commands) => commands.Aggregate("", (_, command) => Game.Do(command));

    /// <summary>
    /// Gives null for inactive, destroyed or never-made objects, so Assert.Null on it checks that
    /// an object is not showing.
    /// </summary>
    static GameObject Find(string name) => Engine.Active().FirstOrDefault(o => o.name == name);

    static string LastTrigger(string name) => Find(name).GetComponent<Animator>().triggers.Last();

    JsonNode Saved() => JsonNode.Parse(File.ReadAllText(folder + "/SBplayer.json"));

    [Fact]
    public void ProfileIsCreatedSavedAndReadBack()
    {
        // A first boot with no file writes the default profile: no money, 3 revives and stage
        // count 0.
        Assert.Equal("{\"Money\":0,\"Rtime\":3,\"StageCount\":0}", Saved().ToJsonString());
        var player = Object.FindObjectOfType<Playerstat>();
        player.CoinSave(5f);
        player.StageSave(2f);
        // StageSave(1f) after 2f leaves StageCount at 2, so the saved stage count never goes down
        // here.
        player.StageSave(1f);
        Assert.Equal(2f, (float)Saved()["StageCount"]);

        Game.Start();
        var later = Object.FindObjectOfType<Playerstat>();
        Assert.Equal((5f, 3f, 2f), (later.Money, later.Rtime, later.StageCount));
        later.Money = 0f;
        later.Load();
        Assert.Equal(5f, later.Money);
    }

    [Fact]
    public void HomeShowsTheSavedProfile()
    {
        File.WriteAllText(folder + "/SBplayer.json", "{\"Money\":7,\"Rtime\":2,\"StageCount\":1}");
        // 0.1 s is five frames, enough for the Home scripts to fill the Texts from the file.
        Assert.StartsWith("Home | Money: 7, Rtime: 2 |", Play("wait 0.1"));
        Assert.StartsWith("Stage |", Play("click play"));
    }

    [Fact]
    public void SwipeThrowsOnlyFromAWallAndWallsHoldTheSlime()
    {
        // The swipe from (100, 0) to (300, 100) points up and to the right, so both parts of the
        // thrown velocity are positive.
        Play("click play", "wait 1.1", "click start", "swipe 100 0 300 100");
        var swipe = Object.FindObjectOfType<SwipeScript>();
        var thrown = swipe.rb.velocity;
        Assert.True(thrown.x > 0f && thrown.y > 0f && !swipe.Onwall);
        Assert.True(Object.FindObjectOfType<CameraShakeManager>().canShake);
        Assert.Contains("sound: woosh", log.ToString());

        // A second swipe in flight leaves the velocity unchanged, because throws only start from a
        // wall.
        Play("swipe 300 0 100 0");
        Assert.Equal(thrown, swipe.rb.velocity);

        Play("hit RightWall");
        // A solid wall holds the slime still with half gravity; leaving restores gravity 1.
        Assert.Equal((true, 0.5f, Vector2.zero), (swipe.Onwall, swipe.rb.gravityScale, swipe.rb.velocity));
        Play("leave RightWall");
        Assert.Equal((false, 1f), (swipe.Onwall, swipe.rb.gravityScale));
    }

    [Fact]
    public void StartButtonShowsThenStartsTheSlimeAndRestartGoesHome()
    {
        Play("click play", "wait 0.5");
        Assert.Null(Find("StartButton"));
        Assert.Contains("Revive: 3", Play("wait 0.6"));
        Play("click start");
        Assert.Null(Find("StartButton"));
        Assert.NotNull(Find("Slime(Clone)"));
        Assert.StartsWith("no StartButton", Play("click start"));
        Assert.StartsWith("Home |", Play("click restart"));
    }

    [Fact]
    public void EatenStarSlowsTimeAndComesBackOnceAfterDeaths()
    {
        Play("click play", "wait 1.1", "click start", "swipe 100 0 300 100", "hit Star1");
        var swipe = Object.FindObjectOfType<SwipeScript>();
        Assert.Equal((Vector2.zero, true), (swipe.rb.velocity, swipe.Onwall));
        // Eating a star slows time to 0.2 and blurs the screen; after 1.5 s of real frames, time
        // is back at 1.
        Assert.Equal((0.2f, "Slow"), (Time.timeScale, LastTrigger("Blur")));
        Assert.Null(Find("Star1"));
        Assert.NotNull(Find("StarDust(Clone)"));
        Play("wait 1.5");
        Assert.Equal((1f, "Normal"), (Time.timeScale, LastTrigger("Blur")));
        Play("swipe 100 0 300 100");
        Assert.False(swipe.Onwall);

        Play("hit DeadZone", "click start", "hit DeadZone");
        // After two deaths exactly one Star clone is active, at the eaten Star1's place (0, 1).
        Assert.Equal("(0, 1)", Assert.Single(Engine.Active(), o => o.name == "Star(Clone)").transform.position.ToString());
    }

    [Fact]
    public void EnemiesClearTheStagesThenTheGame()
    {
        // Enemy1 clears stage 1; after 1.1 s and a start click, Stage1 is gone and Stage2's Star3
        // shows.
        Play("click play", "wait 1.1", "click start", "hit Enemy1");
        Assert.Contains("sound: stageclear", log.ToString());
        Assert.Equal("NextStage", LastTrigger("Banner"));
        Assert.Null(Find("Star2"));
        Play("wait 1.1", "click start");
        Assert.Null(Find("Stage1"));
        Assert.NotNull(Find("Star3"));

        Play("hit Enemy2");
        Assert.Equal("Clear", LastTrigger("Banner"));
        Assert.Contains("sound: gameclear", log.ToString());
        Assert.Null(Find("Star3"));
        // The last stage saves StageCount 1 from the builder's Stagesave; the scene stays Stage
        // for 1.4 s and is Home 0.2 s later.
        Assert.Equal(1f, (float)Saved()["StageCount"]);
        Assert.StartsWith("Stage |", Play("wait 1.4"));
        Assert.StartsWith("Home |", Play("wait 0.2"));
    }

    [Fact]
    public void DeathsUseTheRevivesThenTheGameIsOver()
    {
        Play("click play", "wait 1.1", "click start");
        // Each death takes one revive, from 3 down to 0, and the button still shows for one last
        // try; the death after that hides it, clears the stage and goes Home after about 0.9 s.
        Assert.Contains("Revive: 2", Play("hit Spike1"));
        Assert.Contains("sound: die", log.ToString());
        Play("click start", "hit DeadZone", "click start");
        Assert.Contains("Revive: 0", Play("hit DeadZone"));
        Assert.NotNull(Find("StartButton"));

        Assert.Contains("Revive: 0", Play("click start", "hit DeadZone"));
        Assert.Null(Find("StartButton"));
        Assert.Null(Find("Star1"));
        Assert.StartsWith("Stage |", Play("wait 0.7"));
        Assert.StartsWith("Home |", Play("wait 0.2"));
    }

    [Fact]
    public void GrassShakesTheCameraOnceAThrow()
    {
        Play("click play", "wait 1.1", "click start", "swipe 100 0 300 100", "hit Grass1");
        var grass = Find("Grass1").GetComponent<Animator>();
        var camera = Find("Camera").transform;
        // A hit sets State 1, drops grass effects and shakes the camera; after leaving and 0.3 s,
        // State is 0, and a second hit with no new throw leaves the camera still.
        Assert.Equal(1, grass.integers["State"]);
        Assert.NotNull(Find("GrassEff(Clone)"));
        Assert.NotEqual(new Vector3(0f, 0f, 0f), camera.position);
        Play("leave Grass1", "wait 0.3");
        Assert.Equal(0, grass.integers["State"]);
        Play("hit Grass1");
        Assert.Equal(new Vector3(0f, 0f, 0f), camera.position);
    }

    /// <summary>
    /// Reaches stage 2 with the slime not yet started.
    /// </summary>
    static readonly string[] ToStage2 = { "click play", "wait 1.1", "click start", "hit Enemy1", "wait 1.1" };

    [Fact]
    public void BlocksLoopStopAtTheirLastPointOrWalkToTheirEnd()
    {
        Play("click play", "wait 2.5");
        // From x -1 at speed 1 the spike reaches x 1 after 2 s; the range expects it to have
        // turned back about half a unit by 2.5 s.
        Assert.InRange(Find("Spike1").transform.position.x, 0.3f, 0.7f);
        Play("wait 7.5");
        // 4 units at speed 0.5 take 8 s, so by 10 s the background cloud rests at its last point.
        Assert.Equal("(2, 5)", Find("Cloud").transform.position.ToString());

        Play("click start", "hit Enemy1", "wait 1.1");
        Assert.NotNull(Find("Monster"));
        // 4 units at speed 0.2 take 20 s, so after 21 s the monster has reached the crystal's
        // place.
        Play("wait 21");
        Assert.Null(Find("MonsterPath"));
        Assert.Contains(Engine.Active(), o => o.name == "Burst(Clone)" && o.transform.position.ToString() == "(0, -4)");
    }

    [Fact]
    public void MonsterIsHurtByHitsThenDiesIntoCoins()
    {
        Play(ToStage2);
        Play("click start", "swipe 100 0 300 100", "hit Monster");
        var monster = Object.FindObjectOfType<Monster>();
        var swipe = Object.FindObjectOfType<SwipeScript>();
        // The first hit takes health from 3 to 2 and slows time to 0.7; 0.2 s later the slime is
        // held still and time is back at 1.
        Assert.Equal((2f, 0.7f), (monster.health, Time.timeScale));
        Assert.Contains("sound: monshurt", log.ToString());
        Play("wait 0.2");
        Assert.Equal((Vector2.zero, true, 1f), (swipe.rb.velocity, swipe.Onwall, Time.timeScale));

        string line = Play("hit Monster", "wait 0.2", "hit Monster");
        Assert.Equal(1f, monster.health);
        Assert.Null(Find("Monster"));
        int coins = Engine.Active().Count(o => o.name == "Coin(Clone)");
        // The number of coins varies between runs; Money and the saved file both equal it.
        Assert.InRange(coins, 5, 9);
        Assert.Contains("Money: " + coins + " |", line);
        Assert.Equal(coins, (float)Saved()["Money"]);
        Assert.Contains("sound: moneydrop", log.ToString());
        Play("wait 1.1");
        // The coins are gone 1.1 s later, matching the prefab's lifetime of 1 s.
        Assert.Null(Find("Coin(Clone)"));
        Assert.Null(Find("MonsterPath"));
    }

    [Fact]
    public void MonsterHurtsTheCrystalUntilItIsGone()
    {
        Play(ToStage2);
        // Each monster hit costs the crystal 1: health 2 drops to 1, then the second hit destroys
        // it.
        Play("hit Monster Crystal");
        Assert.Equal(1f, Object.FindObjectOfType<Crystal>().health);
        Play("hit Monster Crystal");
        Assert.Null(Find("Crystal"));
    }
}
