using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using LitJson;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One launch of the game: the start's scene and frame loop, with a PlayerPrefs file of its own;
// the server stand-in runs beside it and the proxy setting points the site's address at it.
public class Game
{
    public static readonly Server Site = new Server(0);
    public static readonly IWebProxy SiteProxy = new WebProxy("http://127.0.0.1:" + Site.Port);
    public readonly Host Host = new Host();
    public readonly StringWriter Out = new StringWriter();
    public readonly string Prefs;

    public Game(string prefs = null, IWebProxy site = null)
    {
        HttpClient.DefaultProxy = site ?? SiteProxy;
        Prefs = prefs ?? Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
        PlayerPrefs.File = Prefs;
        Engine.Reset();
        GameDelegetControl.gamePause = null;
        ReadText.listRm.Clear();
        Console.SetOut(Out);
        Scene.Build();
        Host.Wait(0.1f);
    }

    // A proxy on a port that nothing listens on: the site can't be reached.
    public static IWebProxy Down()
    {
        var closed = new TcpListener(IPAddress.Loopback, 0);
        closed.Start();
        int port = ((IPEndPoint)closed.LocalEndpoint).Port;
        closed.Stop();
        return new WebProxy("http://127.0.0.1:" + port);
    }

    // A proxy that answers every request with 200 OK and this body.
    public static IWebProxy Answering(string body)
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        Task.Run(() =>
        {
            while (true)
                using (TcpClient client = listener.AcceptTcpClient())
                using (NetworkStream stream = client.GetStream())
                {
                    var reader = new StreamReader(stream);
                    while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                    byte[] answer = Encoding.UTF8.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: " + Encoding.UTF8.GetByteCount(body) + "\r\nConnection: close\r\n\r\n" + body);
                    stream.Write(answer, 0, answer.Length);
                }
        });
        return new WebProxy("http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
    }

    public GameObject Find(string name) { return Host.Find(name); }
    public bool Active(string name) { return Find(name) != null && Find(name).activeInHierarchy; }
    public string Text(string name) { return Find(name).GetComponent<UILabel>().text; }
    public float X(string name) { return Find(name).transform.position.x; }
    public string Plays(string name)
    {
        AudioSource source = Find(name).GetComponent<AudioSource>();
        return source.isPlaying ? source.clip.name : null;
    }
    public Transform Rows() { return Find("RankingPanel").transform.FindChild("Grid"); }

    public void Click(string name) { Assert.True(Host.Click(name), "click " + name); }

    // Runs frames, giving the network time, until the condition holds.
    public void Until(Func<bool> condition, float seconds = 30)
    {
        for (int i = 0; !condition(); i++)
        {
            Assert.True(i < seconds * 60, "timed out");
            Host.Frame();
            Thread.Sleep(1);
        }
    }

    public void RoundToGameOver()
    {
        Click(Active("BtnStartGame") ? "BtnStartGame" : "BtnGameOverStartGame");
        Until(() => Active("GameOverBtnList"));
    }

    public void Shielded(bool on)
    {
        Find("LeftPlayer").GetComponent<BoxCollider>().enabled = !on;
        Find("RightPlayer").GetComponent<BoxCollider>().enabled = !on;
    }
}

public class GameTests
{
    [Fact]
    public void LaunchShowsTheMenuWithMusicAndResetsTheEffects()
    {
        var g = new Game();
        Assert.Equal("BeginMusic", g.Plays("MusicAS"));
        Assert.True(g.Active("LoginSencePanel") && g.Active("BtnStartGame"));
        Assert.False(g.Active("GameSencePanel") || g.Active("GameOverBtnList") || g.Active("HelpPanel"));
        Assert.True(g.Find("BtnStartGame").GetComponent<TweenScale>().enabled);
        // ResetAni on the third frame puts the title up high and lets it spring back.
        float titleY = g.Find("LoginBtnList").transform.FindChild("Title").localPosition.y;
        Assert.InRange(titleY, 450, 819.9f);
    }

    [Fact]
    public void StartingARoundShowsTheTrackAndSendsRowsDown()
    {
        var g = new Game();
        g.Click("BtnStartGame");
        g.Host.Wait(0.1f);
        Assert.True(g.Active("GameSencePanel") && g.Active("BtnPause") && g.Active("Guide"));
        Assert.False(g.Active("LoginSencePanel") || g.Active("SpreadPanel"));
        Assert.Equal("PlayNowMusic", g.Plays("MusicAS"));
        Assert.Equal("0", g.Text("Socre"));
        Assert.Equal(-0.5, g.X("LeftPlayer"), 1);
        Assert.Equal(0.5, g.X("RightPlayer"), 1);
        g.Host.Wait(1);
        Transform row = g.Find("Track").transform.GetChild(0);
        Assert.True(row.localPosition.y < 7);
        Assert.Equal(1, Enumerable.Range(0, 4).Sum(i => row.GetChild(i).childCount));
        Assert.Equal(1, Enumerable.Range(4, 4).Sum(i => row.GetChild(i).childCount));
    }

    [Fact]
    public void TouchesAndMouseButtonsSteerTheHalves()
    {
        var g = new Game();
        g.Shielded(true);
        g.Click("BtnStartGame");
        g.Host.Wait(0.1f);
        var steps = new[] {
            new { command = "touch left", left = -1.5, right = -0.5 },
            new { command = "touch right", left = 0.5, right = 1.5 },
            new { command = "touch both", left = -1.5, right = 1.5 },
            new { command = "touch none", left = -0.5, right = 0.5 },
            new { command = "touch left", left = -1.5, right = -0.5 },
            new { command = "move right", left = 0.5, right = 1.5 },
            new { command = "touch none", left = -0.5, right = 0.5 },
            new { command = "mouse 0 down", left = -1.5, right = -0.5 },
            new { command = "mouse 1 down", left = -1.5, right = 1.5 },
            new { command = "mouse 0 up", left = 0.5, right = 1.5 },
        };
        foreach (var step in steps)
        {
            g.Host.Do(step.command);
            g.Host.Wait(0.5f);
            Assert.Equal(step.left, g.X("LeftPlayer"), 1);
            Assert.Equal(step.right, g.X("RightPlayer"), 1);
        }
    }

    [Fact]
    public void EachRowPassedScoresOnceAndTheBestIsKeptForTheNextLaunch()
    {
        var g = new Game();
        g.Shielded(true);
        g.Click("BtnStartGame");
        // Rows start every 1.25 s and pass the ship 3 s after they start.
        g.Host.Wait(6);
        Assert.Equal("3", g.Text("Socre"));
        Assert.Equal("3", g.Text("MaxSocre"));
        var next = new Game(g.Prefs);
        Assert.Equal("0", next.Text("MaxSocre"));
        next.Click("BtnStartGame");
        Assert.Equal("3", next.Text("MaxSocre"));
    }

    [Fact]
    public void AnObstacleEndsTheRoundWithTheGameOverScreen()
    {
        var g = new Game();
        g.RoundToGameOver();
        Vector3 shaken = g.Find("Main Camera").transform.localPosition;
        Assert.False(g.Active("GameSencePanel"));
        Assert.True(g.Active("BtnGameOverStartGame") && g.Active("BtnSubmitScore"));
        Assert.Equal(g.Text("Socre"), g.Text("NowScore"));
        Assert.Equal("GameOverMusic", g.Plays("SoundAS"));
        Assert.Contains("Social: score " + g.Text("NowScore") + " reported to LeaderboardID", g.Out.ToString());
        Assert.NotEqual(0f, shaken.x);
        g.Host.Wait(0.2f);
        Assert.Equal(0f, g.Find("Main Camera").transform.localPosition.x);
        // An interstitial comes at least once in any three game overs.
        g.RoundToGameOver();
        g.RoundToGameOver();
        Assert.Contains("interstitial", g.Out.ToString());
    }

    [Fact]
    public void OnlyAnObstacleEndsTheRound()
    {
        var g = new Game();
        g.Click("BtnStartGame");
        g.Host.Wait(0.1f);
        g.Find("GameControl").GetComponent<TouchControl>().enabled = false;
        Transform left = g.Find("LeftPlayer").transform;
        foreach (string other in new[] { "RightPlayer", "BtnAgain" })
        {
            left.position = g.Find(other).transform.position;
            g.Host.Wait(0.1f);
            Assert.True(g.Active("GameSencePanel"), other);
        }
        var obstacle = (GameObject)UnityEngine.Object.Instantiate(g.Find("Enemy1"));
        obstacle.transform.position = left.position;
        g.Host.Wait(0.1f);
        Assert.True(g.Active("GameOverBtnList"));
    }

    [Fact]
    public void RowsKeepToTheLanesAndNoLaneComesThreeTimesInARow()
    {
        var g = new Game();
        var enemies = g.Find("GameControl").GetComponent<EnemyCreateControl>();
        enemies.Init();
        var lanes = new System.Collections.Generic.List<int>();
        for (int n = 0; n < 200; n++)
        {
            var row = (GameObject)UnityEngine.Object.Instantiate(g.Find("Side"));
            enemies.CreateEnemyNow(row);
            foreach (int first in new[] { 0, 4 })
            {
                int lane = Enumerable.Range(0, 4).Single(i => row.transform.GetChild(first + i).childCount == 1);
                lanes.Add(lane + 1);
                string obstacle = row.transform.GetChild(first + lane).GetChild(0).name;
                if (lane == 3) Assert.Equal("Enemy5(Clone)", obstacle);
                if (lane == 2) Assert.Contains(obstacle, new[] { "Enemy3(Clone)", "Enemy4(Clone)" });
            }
        }
        Assert.Equal(new[] { 1, 2, 3, 4 }, lanes.Distinct().OrderBy(l => l));
        for (int i = 2; i < lanes.Count; i++) Assert.False(lanes[i] == lanes[i - 1] && lanes[i] == lanes[i - 2]);
    }

    [Fact]
    public void PauseStopsTheRowsAndPlayResumesThem()
    {
        var g = new Game();
        g.Shielded(true);
        g.Click("BtnStartGame");
        g.Host.Wait(1);
        g.Click("BtnPause");
        Assert.Contains("interstitial", g.Out.ToString());
        Assert.Equal("开始", g.Find("BtnPlay").GetComponent<UIButton>().normalSprite);
        Transform row = g.Find("Track").transform.GetChild(0);
        float y = row.localPosition.y;
        g.Host.Wait(1);
        Assert.Equal(y, row.localPosition.y);
        g.Click("BtnPlay");
        g.Host.Wait(0.5f);
        Assert.True(row.localPosition.y < y);
        Assert.Equal("暂停", g.Find("BtnPause").GetComponent<UIButton>().normalSprite);
    }

    [Fact]
    public void AgainStartsOverAndBackReturnsToTheMenu()
    {
        var g = new Game();
        g.Shielded(true);
        g.Click("BtnStartGame");
        g.Host.Wait(4);
        Assert.Equal("1", g.Text("Socre"));
        g.Click("BtnAgain");
        g.Host.Wait(0.1f);
        Assert.Equal("0", g.Text("Socre"));
        Assert.Equal(1, g.Find("Track").transform.childCount);
        g.Shielded(false);
        g.Until(() => g.Active("GameOverBtnList"));
        g.Click("BtnBack");
        Assert.True(g.Active("BtnStartGame"));
        Assert.False(g.Active("GameOverBtnList") || g.Active("BtnGameOverStartGame"));
        Assert.Equal("BeginMusic", g.Plays("MusicAS"));
    }

    [Fact]
    public void MusicAndSoundSwitchesAreStoredAndShown()
    {
        var g = new Game();
        g.Click("BtnMusicSwitch");
        Assert.Equal("静音2", g.Find("BtnMusicSwitch").GetComponent<UIButton>().normalSprite);
        Assert.Null(g.Plays("MusicAS"));
        Assert.Equal("BtnDow2Sound", g.Plays("SoundAS"));
        g.Click("BtnSounSwitch");
        Assert.Equal("静音", g.Find("BtnSounSwitch").GetComponent<UIButton>().normalSprite);
        Assert.Null(g.Plays("SoundAS"));
        var next = new Game(g.Prefs);
        Assert.Null(next.Plays("MusicAS"));
        Assert.Equal("静音2", next.Find("BtnMusicSwitch").GetComponent<UIButton>().normalSprite);
        next.Click("BtnMusicSwitch");
        next.Click("BtnSounSwitch");
        Assert.Equal("BeginMusic", next.Plays("MusicAS"));
        Assert.Equal("BtnDow2Sound", next.Plays("SoundAS"));
        Assert.Equal("音量", next.Find("BtnSounSwitch").GetComponent<UIButton>().normalSprite);
    }

    [Fact]
    public void HelpOpensAndCloses()
    {
        var g = new Game();
        g.Click("BtnHelp");
        g.Host.Wait(0.5f);
        Assert.True(g.Active("HelpPanel"));
        Assert.Equal(1f, g.Find("HelpPanel").transform.localScale.x);
        g.Click("BtnCanelHelp");
        Assert.False(g.Active("HelpPanel"));
    }

    [Fact]
    public void ASubmittedScoreComesBackRankedAndIsCached()
    {
        var g = new Game();
        g.RoundToGameOver();
        g.Click("BtnSubmitScore");
        string name = "玩家" + Guid.NewGuid().ToString("N").Substring(0, 6);
        g.Host.Do("type NameLabel " + name);
        g.Click("BtnOkSubmit");
        Assert.True(g.Active("WaitSubmitPanel"));
        Transform rows = g.Rows();
        Func<Transform, UILabel> nameOf = r => r.GetChild(1).GetComponent<UILabel>();
        g.Until(() => g.Active("RankingPanel") && Enumerable.Range(0, rows.childCount).Any(i => nameOf(rows.GetChild(i)).text == name));
        Transform own = Enumerable.Range(0, rows.childCount).Select(rows.GetChild).First(r => nameOf(r).text == name);
        Assert.Equal(Color.red, nameOf(own).gradientTop);
        Assert.Equal(g.Text("NowScore"), own.GetChild(2).GetComponent<UILabel>().text);
        var scores = Enumerable.Range(0, rows.childCount).Select(i => rows.GetChild(i).GetChild(2).GetComponent<UILabel>().text).Where(s => s != "--").Select(int.Parse).ToList();
        Assert.Equal(scores.OrderByDescending(s => s), scores);
        g.Host.Wait(1.5f);
        Assert.False(g.Active("SubmitPanel") || g.Active("WaitSubmitPanel"));
        Assert.Contains(JsonMapper.ToObject<JsonModel>(PlayerPrefs.GetString("Json")).GameRanks, r => r.Name == name);
        g.Click("BtnRankBreak");
        Assert.False(g.Active("RankingPanel"));
        Assert.True(g.Active("BtnStartGame"));
        // Viewing the ranking again keeps the new one cached.
        g.Click("BtnRanking");
        g.Host.Wait(1.5f);
        Assert.Contains(JsonMapper.ToObject<JsonModel>(PlayerPrefs.GetString("Json")).GameRanks, r => r.Name == name);
    }

    [Fact]
    public void WithTheServerDownOrRefusingTheScoreSubmittingShowsTheNetError()
    {
        var g = new Game();
        g.RoundToGameOver();
        foreach (IWebProxy site in new[] { Game.Down(), Game.Answering("{\"ErrorCode\":\"0\",\"GameRanks\":[]}") })
        {
            HttpClient.DefaultProxy = site;
            g.Click("BtnSubmitScore");
            g.Click("BtnOkSubmit");
            g.Until(() => g.Active("NetErrorPanel"));
            Assert.False(g.Active("WaitSubmitPanel"));
            Assert.Equal("NetErrorSound", g.Plays("SoundAS"));
            g.Click("BtnCanelNetError");
            Assert.False(g.Active("NetErrorPanel") || g.Active("SubmitRoot"));
        }
    }

    static string Ranking(string prefix, int count)
    {
        var ranks = Enumerable.Range(1, count).Select(i => new { rownum = i.ToString(), id = i.ToString(), Name = prefix + i, PubDate = "2026-12-13", Score = (100 - i).ToString(), self = "0" });
        return JsonMapper.ToJson(new { ErrorCode = "1", GameRanks = ranks.ToArray() });
    }

    [Fact]
    public void TheRankingShowsDashesWhenNoneIsCachedAndTheCachedOneAfter()
    {
        var g = new Game();
        g.Click("BtnRanking");
        g.Host.Wait(0.5f);
        Assert.All(Enumerable.Range(0, 10), i => Assert.Equal("--", g.Rows().GetChild(i).GetChild(1).GetComponent<UILabel>().text));
        g.Click("BtnRankBreak");
        Assert.False(g.Active("RankingPanel"));
        PlayerPrefs.SetString("Json", Ranking("cached", 2));
        var next = new Game(g.Prefs);
        next.Click("BtnRanking");
        next.Host.Wait(0.5f);
        Assert.Equal("cached1", next.Rows().GetChild(0).GetChild(1).GetComponent<UILabel>().text);
        Assert.Equal("--", next.Rows().GetChild(2).GetChild(1).GetComponent<UILabel>().text);
    }

    [Fact]
    public void ARankingOfMoreThanTenShownTwiceShowsEachNewEntryOnce()
    {
        var g = new Game();
        WWWHelper helper = g.Find("UI Root").GetComponent<WWWHelper>();
        foreach (string prefix in new[] { "first", "second" })
        {
            helper.JsonData(Ranking(prefix, 12));
            g.Host.Wait(0.5f);
        }
        Transform rows = g.Rows();
        Assert.Equal(Enumerable.Range(1, 12).Select(i => "second" + i), Enumerable.Range(0, rows.childCount).Select(i => rows.GetChild(i).GetChild(1).GetComponent<UILabel>().text));
    }

    [Fact]
    public void ThePromotionPanelListsTheSitesGamesAndOpensThem()
    {
        var g = new Game();
        Transform list = g.Find("ItemList").transform;
        g.Until(() => list.childCount == 3);
        JsonData apps = JsonMapper.ToObject(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "games.json")))["Apps"];
        for (int i = 0; i < 3; i++)
        {
            Assert.Equal(apps[i]["app_name"].ToString(), list.GetChild(i).FindChild("AppName").GetComponent<UILabel>().text);
            Assert.Equal(apps[i]["app_msg"].ToString(), list.GetChild(i).FindChild("Message").GetComponent<UILabel>().text);
        }
        Assert.False(g.Active("WaitMsg"));
        Assert.Contains("tilerun", PlayerPrefs.GetString("APPLIST"));
        g.Host.Do("send item OnButtonClick");
        Assert.Contains("browser opens " + apps[0]["app_url"], g.Out.ToString());
        g.Host.Do("send SpreadPanel Open");
        Assert.Contains("more-games ad", g.Out.ToString());
        g.Host.Do("send SpreadPanel Close");
        Assert.False(g.Active("SpreadPanel"));
        // Offline the cached list shows without icons; with no cache either, the wait message still goes.
        var offline = new Game(g.Prefs, Game.Down());
        offline.Until(() => offline.Find("ItemList").transform.childCount == 3 && !offline.Active("WaitMsg"));
        var first = new Game(null, Game.Down());
        first.Until(() => !first.Active("WaitMsg"));
    }

    [Fact]
    public void GameCenterSignsInShowsTheLeaderboardAndATipThatHidesItself()
    {
        var g = new Game();
        Assert.Contains("signed in", g.Out.ToString());
        g.Host.Do("send GameCenter ShowLeaderboard");
        Assert.Contains("leaderboard shown", g.Out.ToString());
        g.Host.Do("send GameCenter SetTipsText hello");
        Assert.True(g.Active("Tips"));
        Assert.Equal("hello", g.Text("Label"));
        g.Host.Wait(2.5f);
        Assert.False(g.Active("Tips"));
    }

    [Fact]
    public void TheGuideShowsItsFourHintsOnTheFirstRunOnly()
    {
        var g = new Game();
        g.Click("BtnStartGame");
        var hints = new System.Collections.Generic.List<string>();
        for (int i = 0; i < 4; i++)
        {
            g.Host.Wait(1);
            hints.Add(g.Text("Guide"));
            g.Host.Wait(1);
        }
        Assert.Equal(4, hints.Distinct().Count());
        Assert.StartsWith("不点击屏幕", hints[0]);
        g.Host.Wait(21);
        Assert.Null(g.Find("Guide"));
        var next = new Game(g.Prefs);
        next.Click("BtnStartGame");
        Assert.False(next.Active("Guide"));
    }

    [Fact]
    public void TheBackgroundScrollsAndTheEffectsPlay()
    {
        var g = new Game();
        UITexture background = g.Find("Background").GetComponent<UITexture>();
        g.Host.Wait(1);
        Assert.True(background.uvRect.y > 0.2f);
        Assert.Equal(1f, g.Find("BG").GetComponent<UISprite>().fillAmount);
        Assert.Equal(400f, g.Find("LoginBtnList").transform.FindChild("Title").localPosition.y);
        g.Host.Wait(8);
        Assert.True(background.uvRect.y < 1);
        g.Host.Do("send LoginCommonBtnList UnEnableBtnBox");
        Assert.False(g.Host.Click("BtnHelp"));
        g.Host.Do("send LoginCommonBtnList OnEnableBtnBox");
        Assert.True(g.Host.Click("BtnHelp"));
        Camera viewport = g.Find("ViewportCamera").GetComponent<Camera>();
        Rect rect = viewport.rect;
        double[] expected = { 160.0 / 720, 340.0 / 1280, 400.0 / 720, 600.0 / 1280, 600.0 / 1280 };
        double[] actual = { rect.x, rect.y, rect.width, rect.height, viewport.orthographicSize };
        Assert.Equal(expected.Select(v => Math.Round(v, 4)), actual.Select(v => Math.Round(v, 4)));
    }

    [Fact]
    public void TheEditorsAudioManagerPlaysOnItsOwnSources()
    {
        var g = new Game();
        g.Find("AudioManager").GetComponent<AudioManager>().PlayAudio(AudioClipType.FrictionSound, 0.5f);
        Assert.Equal("FrictionSound", g.Plays("Bone"));
        Assert.Equal(0.5f, g.Find("Bone").GetComponent<AudioSource>().volume);
    }
}
