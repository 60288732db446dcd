// The scripts' jobs, played through the example host as a player would.
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class GameTests
{
    /// <summary>
    /// Start is what Show prints at the start of level 1. New loads the game with 60 frames. Dead
    /// then holds LeftArrow for 200 frames.
    /// </summary>
    const string Start = "第 1 关 Hp: 3 | : 0 | runner -2.80, -0.82", New = "click StartGame|wait 60|", Dead = New + "press LeftArrow|wait 200";
    readonly StringWriter output = new();

    public GameTests()
    {
        // Each test gets its own empty temp file for saves. The statics are reset because they
        // persist from test to test in the same process.
        PlayerPrefs.path = Path.GetTempFileName();
        (Time.timeScale, Time.deltaTime, PlayerControl.StartType, PlayerControl.Hp, Application.quitting) = (1, 0.02f, true, 3, false);
        // Sound lines and Debug.Log text are captured, so Play's result contains them.
        Console.SetOut(output);
        Program.Setup();
    }

    // What the commands printed and what the last one shows.
    string Play(string commands)
    {
        // Each command must be accepted. The result is all output so far followed by the current
        // Show.
        foreach (var c in commands.Split('|')) Assert.True(Program.Command(c));
        return output + Program.Show();
    }
    static PlayerControl Player => GameObject.Find("Player").GetComponent<PlayerControl>();
    static Transform Ground => GameObject.Find("GroundControl").transform;
    /// <summary>
    /// This is the world x of the i-th ground tile under GroundControl.
    /// </summary>
    static float Tile(int i = 0) => Ground.GetChild(i).position.x;

    // One a job: commands, then what shows (! for what must not).
    [Theory]
    [InlineData("click StartGame|wait 40", "Loading...")]
    [InlineData("click StartGame|wait 60", Start)]
    [InlineData("click ReadProgressButton|wait 60", "!Hp")]
    [InlineData(New + "press RightArrow|wait 9|release RightArrow|press LeftArrow|wait 9|release LeftArrow|wait 5", "-3.00, -0.82")]
    [InlineData(New + "press UpArrow|wait 10|press UpArrow|wait 100", "sound: 跳", "!跳\nsound: 跳", "-2.80, -0.82")]
    [InlineData(Dead + "|press UpArrow|press S", "sound: Boss死了", "Hp: 2 | : 0 | 当前分数: 0 | [StartGame] | 继续游戏", "!跳", "!StartFuc")]
    [InlineData(Dead + "|release LeftArrow|click StartGame", "第 1 关 Hp: 2 | : 0 | runner -2.80, -0.82")]
    [InlineData(New + "press S|press UpArrow", "当前分数: 0 | [StartFuc] | [Save]", "!跳")]
    [InlineData(New + "press S|press S", Start)]
    [InlineData(Dead + "|click ToMenu", "[ReadProgressButton]")]
    public void Job(string commands, params string[] shown)
    {
        var seen = Play(commands);
        // A leading "!" means the text must not appear anywhere in the output.
        foreach (var s in shown) Assert.Equal(s[0] != '!', seen.Contains(s.TrimStart('!')));
    }

    [Fact]
    public void QuitEndsTheProgram()
    {
        Play("click QuitGame");
        Assert.True(Application.quitting);
    }

    [Fact]
    public void WorldRunsFasterByLevelUntilPausedOrDead()
    {
        Play(New + "wait 0");
        var bg = GameObject.Find("Bg1").transform;
        float x = Tile(), b = bg.position.x;
        PlayerControl.Level = 61;
        Play("wait 1");
        // At Level 61, one 0.02 s frame must move the tiles 0.284 left and the backgrounds 0.213
        // left.
        Assert.Equal(x - 0.284f, Tile(), 0.001f);
        Assert.Equal(b - 0.213f, bg.position.x, 0.001f);
        Play("wait 25|press S");
        // After more frames, the first tile is still no farther left than -7.2, and the next one
        // stays exactly 7.2 beyond it.
        Assert.True(Tile() > -7.2f);
        Assert.Equal(7.2f, Tile(1) - Tile(), 0.001f);
        x = Tile();
        Play("wait 5|press S");
        // While paused with S, the tiles stay put, even on the frame where S is pressed again.
        Assert.Equal(x, Tile());
        // Within 600 frames the run ends and shows its end buttons. After that the tiles no longer
        // move.
        Assert.EndsWith("继续游戏 | [ToMenu] | runner -2.80, -0.82", Play("wait 600"));
        x = Tile();
        Play("wait 5");
        Assert.Equal(x, Tile());
    }

    [Fact]
    public void CoinsCountGoAndRaiseTheLevel()
    {
        Play(New + "wait 0");
        var coin = GameObject.Find("Coin");
        for (int i = 0; i < 98; i++) Player.AddScore();
        // 98 direct scores plus the coin picked up during the wait make 99. The collected coin is
        // gone from the scene.
        Assert.Contains("sound: 金币\n第 1 关 Hp: 3 | : 99 |", Play("wait 100"));
        Assert.DoesNotContain(coin, Engine.Objects());
        Player.AddScore();
        // The hundredth point switches the display to level 2.
        Assert.Contains("第 2 关 Hp: 3 | : 100 |", Play("wait 1"));
    }

    [Fact]
    public void LastHpRestartsOnSafeGround()
    {
        Play(New + "wait 0");
        Player.AddScore();
        // Three deaths use up all 3 Hp.
        for (int i = 0; i < 3; i++) Player.DieFuc();
        Assert.Contains("第 1 关 Hp: 0 | : 0 | 当前分数: 1 | [StartGame] | 重新开始", Play("wait 1"));
        Assert.EndsWith(Start, Play("click StartGame"));
        for (int i = 0; i < 20; i++) {
            // Tiles are otherwise chosen at random. 20 restarts check that each one begins on a
            // tile at x 0 with no Enemy.
            Assert.Equal((0f, null), (Tile(), Ground.GetChild(0).Find("Enemy")));
            Player.DieFuc();
            Play("click StartGame");
        }
    }

    [Fact]
    public void SaveStoresTheGameForContinue()
    {
        // The player dies, continues, then pauses with S so Save can be called. TipSuc must then
        // be active.
        Play(Dead + "|click StartGame|press S");
        Player.AddScore();
        Player.Save();
        Assert.NotNull(GameObject.Find("TipSuc"));
        Assert.Contains("第 1 关 Hp: 2 | : 1 |", Play("wait 1|click ReadProgressButton|wait 60"));
    }

    [Fact]
    public void ContinueTakesTheSavedGameOnce()
    {
        // Saved values are preset so the continue button loads them. Record is never written, so
        // GetInt returns 0.
        foreach (var (key, value) in new[] { ("Score", 5), ("Level", 2), ("Hp", 1) }) PlayerPrefs.SetInt(key, value);
        Assert.Contains("第 2 关 Hp: 1 | : 5 |", Play("click ReadProgressButton|wait 60"));
        Assert.Equal(0, PlayerPrefs.GetInt("Record"));
    }
}
