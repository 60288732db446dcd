// The scripts' jobs, played through the example host as a player would.
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class GameTests
{
    const string Start = "Game: 第 1 关 Hp: 3 | : 0 | runner -2.80, -0.82", New = "click StartGame|wait 60|", Dead = New + "press LeftArrow|wait 200";
    readonly StringWriter output = new();

    public GameTests()
    {
        PlayerPrefs.path = Path.GetTempFileName();
        (Time.timeScale, Time.deltaTime, PlayerControl.StartType, Application.quitting) = (1, 0.02f, true, false);
        Console.SetOut(output);
        Program.Setup();
    }

    // What the commands printed and what the last one shows.
    string Play(string commands)
    {
        foreach (var c in commands.Split('|')) Assert.True(Program.Command(c));
        return output + Program.Show();
    }
    static PlayerControl Player => GameObject.Find("Player").GetComponent<PlayerControl>();
    static Transform Tile(int i = 0) => GameObject.Find("GroundControl").transform.GetChild(i);

    // One a job: commands, then what shows (! for what must not).
    [Theory]
    [InlineData("click StartGame|wait 40", "Loading...")]
    [InlineData("click StartGame|wait 60", Start)]
    [InlineData("click ReadProgressButton|wait 60", "!Game:")]
    [InlineData(Dead + "|click StartGame|press S|click Save|click ReadProgressButton|wait 60", "Game: 第 1 关 Hp: 2 | : 0 |")]
    [InlineData(New + "press RightArrow|wait 9|release RightArrow|press LeftArrow|wait 9|release LeftArrow|wait 5", "-3.00, -0.82")]
    [InlineData(New + "press UpArrow|wait 10|press UpArrow|wait 100", "sound: 跳", "!跳\nsound: 跳", "-2.80, -0.82")]
    [InlineData("click StartGame|wait 160", "sound: 金币", "| : 1 |")]
    [InlineData(Dead + "|press UpArrow|press S", "sound: Boss死了", "Hp: 2 | : 0 | 当前分数: 0 | [StartGame] | 继续游戏", "!跳", "!StartFuc")]
    [InlineData(Dead + "|release LeftArrow|click StartGame", "Game: 第 1 关 Hp: 2 | : 0 | runner -2.80, -0.82")]
    [InlineData(New + "press S|press UpArrow", "当前分数: 0 | [StartFuc] | [Save]", "!跳")]
    [InlineData(New + "press S|press S", Start)]
    [InlineData(Dead + "|click ToMenu", "Menu: [StartGame]")]
    public void Job(string commands, params string[] shown)
    {
        var seen = Play(commands);
        foreach (var s in shown) Assert.Equal(s[0] != '!', seen.Contains(s.TrimStart('!')));
    }

    [Fact]
    public void QuitEndsTheProgram()
    {
        Play("click QuitGame");
        Assert.True(Application.quitting);
    }

    [Fact]
    public void WorldMovesFasterWithTheLevelAndStopsWhenPausedOrDead()
    {
        Play(New + "wait 0");
        var bg = GameObject.Find("Bg1").transform;
        float x = Tile().position.x, b = bg.position.x;
        PlayerControl.Level = 61;
        Play("wait 1");
        Assert.Equal(x - 0.284f, Tile().position.x, 0.001f);
        Assert.Equal(b - 0.213f, bg.position.x, 0.001f);
        Play("wait 25|press S");
        Assert.True(Tile().position.x > -7.2f);
        Assert.Equal(7.2f, Tile(1).position.x - Tile().position.x, 0.001f);
        x = Tile().position.x;
        Play("wait 5|press S");
        Player.DieFuc();
        Play("wait 5");
        Assert.Equal(x, Tile().position.x);
    }

    [Fact]
    public void LevelRisesExactlyAtEachHundredCoins()
    {
        Play(New + "wait 0");
        for (int i = 0; i < 99; i++) Player.AddScore();
        Assert.Contains("第 1 关 Hp: 3 | : 99 |", Play("wait 1"));
        Player.AddScore();
        Assert.Contains("第 2 关 Hp: 3 | : 100 |", Play("wait 1"));
    }

    [Fact]
    public void LastHpRestartsFromScratchOnAGroundThatStartsSafe()
    {
        Play(New + "wait 0");
        Player.AddScore();
        for (int i = 0; i < 3; i++) Player.DieFuc();
        Assert.Contains("第 1 关 Hp: 0 | : 0 | 当前分数: 1 | [StartGame] | 重新开始", Play("wait 1"));
        Assert.EndsWith(Start, Play("click StartGame"));
        for (int i = 0; i < 20; i++) {
            Assert.Equal((0f, null), (Tile().position.x, Tile().Find("Enemy")));
            Player.DieFuc();
            Play("click StartGame");
        }
    }

    [Fact]
    public void ContinueTakesTheSavedGameOnce()
    {
        foreach (var (key, value) in new[] { ("Score", 5), ("Level", 2), ("Hp", 1) }) PlayerPrefs.SetInt(key, value);
        Assert.Contains("Game: 第 2 关 Hp: 1 | : 5 |", Play("click ReadProgressButton|wait 60"));
        Assert.Equal(0, PlayerPrefs.GetInt("Record"));
    }
}
