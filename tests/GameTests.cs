using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using AnimationOrTween;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty scene in a new folder, with the score server stand-in on a free port.
public class GameTests : IDisposable {
    ScoreServer server;
    string url;

    public GameTests () {
        Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory().FullName);
        // Port 0 makes the OS choose a free port, which is read and then released for the score
        // server.
        TcpListener free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        url = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/";
        free.Stop();
        server = new ScoreServer(url, "scores.txt");
        Engine.Reset();
        Environment.SetEnvironmentVariable("FB_ID", "1");
        Environment.SetEnvironmentVariable("FB_NAME", "Ana");
        Environment.SetEnvironmentVariable("FB_EMAIL", "ana@example.com");
    }

    public void Dispose () {
        server.Dispose();
    }

    /// <summary>
    /// Fields alternate name and value, so Post("login", "fbid", "2") sends fbid=2. The body comes
    /// back even on an error status, because WWW reads the text before checking the status.
    /// </summary>
    string Post (string path, params string[] fields) {
        WWWForm form = new WWWForm();
        for (int i = 0; i < fields.Length; i += 2) {
            form.AddField(fields[i], fields[i + 1]);
        }
        return new WWW(url + path, form).text;
    }

    static string Label (string name) {
        // Returns null when no active label has that name, and throws if two do.
        return Engine.Active<UILabel>().SingleOrDefault(l => l.name == name)?.text;
    }

    [Fact]
    public void KeyCCapturesElevenPortraitThenLandscapeSizes () {
        Shot shot = new GameObject("Shot").AddComponent<Shot>();
        // One frame lets Shot start before the key press, which Frame hands to Input only on the
        // next frame.
        Engine.Frame();
        Engine.Press("c");
        // 12 s is 720 frames, which must yield eleven files whose names end -0 in portrait.
        Engine.Run(12);
        string[] files = Directory.GetFiles("ScreenShots").Select(Path.GetFileName).ToArray();
        Assert.Equal(11, files.Length);
        Assert.Contains("shot-640x920-0.png", files);
        Assert.Contains("shot-2048x2732-0.png", files);
        // The capture run must leave timeScale back at 1.
        Assert.Equal(1, Time.timeScale);
        shot.MyDeviceOrientation = Shot.DevOrientation.Landscape;
        Engine.Press("c");
        Engine.Run(12);
        Assert.True(File.Exists("ScreenShots/shot-960x600-1.png"));
    }

    [Fact]
    public void ClickRunsActionThatShowsHiddenTarget () {
        GameObject panel = new GameObject("Panel");
        panel.SetActive(false);
        GameObject button = new GameObject("Button");
        UIPlayTween tween = button.AddComponent<UIPlayTween>();
        tween.tweenTarget = panel;
        tween.ifDisabledOnPlay = EnableCondition.EnableThenPlay;
        button.AddComponent<OnClickActivate>().obj = button.AddComponent<UIAction>();
        // The click must end with the hidden panel active, by way of the button's UIAction and its
        // EnableThenPlay tween.
        button.SendMessage("OnClick");
        Assert.True(panel.activeSelf);
    }

    [Fact]
    public void DestroyHandsBackMesh () {
        GameObject slice = new GameObject("Slice");
        TSCallbackOnDestroy callback = slice.AddComponent<TSCallbackOnDestroy>();
        Mesh mesh = callback.mesh = new Mesh();
        Mesh handed = null;
        callback.callWithMeshOnDestroy = m => handed = m;
        // Destroy sends OnDestroy, and the same Mesh instance must reach callWithMeshOnDestroy.
        UnityEngine.Object.Destroy(slice);
        Assert.Same(mesh, handed);
    }

    [Fact]
    public void SignInLoadsProfileAndCoinsThenShowsMenu () {
        // Bo (fbid 2) gets nid 1 and Ana (fbid 1) nid 2 with 7 points, so the scene must read nid
        // 2 and score 7 from the server, and the name and email from the FB_ variables.
        Post("login", "fbid", "2", "name", "Bo");
        Post("submit", "nid", Post("login", "fbid", "1").Split(',')[0], "score", "7");
        Scene scene = new Scene(url);
        // 0.1 s is 6 frames.
        Engine.Run(0.1f);
        Assert.Equal(new[] { "2", "7", "Ana", "ana@example.com" }, new[] { scene.fbapp.nid, scene.fbapp.score, scene.fbapp.name, scene.fbapp.email });
        Assert.NotNull(Label("Menu"));
    }

    [Fact]
    public void CancelledLoginOrServerDownKeepsMenuHidden () {
        Environment.SetEnvironmentVariable("FB_ID", "");
        new Scene(url);
        Engine.Run(0.1f);
        Assert.Null(Label("Menu"));
        Environment.SetEnvironmentVariable("FB_ID", "1");
        // With the server stopped, the login request fails and its error must reach the Debug
        // label.
        server.Dispose();
        new Scene(url);
        Engine.Run(0.1f);
        Assert.Contains("Error downloading", Label("Debug"));
        Assert.Null(Label("Menu"));
    }

    void Round (Scene scene, int slices, string high, string coins) {
        TSD4ScoreModel.instance.missed = 3;
        scene.app.StartGame();
        Assert.True(scene.app.Spawner.activeSelf);
        Assert.Equal(0, TSD4ScoreModel.instance.missed);
        TSD4ScoreModel.instance.primarySlices = slices - 1;
        TSD4ScoreModel.instance.secondarySlices = 1;
        // 45 s is 2700 frames; the next 45.1 s (2706 frames) runs just past the 90 s mark.
        Engine.Run(45);
        Assert.Equal("45", Label("Time"));
        Engine.Run(45.1f);
        Assert.False(scene.app.Spawner.activeSelf);
        Assert.Equal(new[] { slices.ToString(), high, coins }, new[] { Label("LastScore"), Label("HighScore"), scene.fbapp.score });
        Assert.Equal(int.Parse(high), PlayerPrefs.GetInt("HighScore", 0));
        // The server keeps totals as strings, so the topscore JSON holds "Score":"7", not a
        // number.
        Assert.Contains("\"Score\":\"" + coins + "\"", new WWW(url + "topscore").text);
    }

    [Fact]
    public void RoundEndsAt90SecondsAndLowerRoundKeepsHighScore () {
        Scene scene = new Scene(url);
        Engine.Run(0.1f);
        // Round 1 scores 5, giving high 5 and coins 5. Round 2 scores 2, so high stays 5 and coins
        // add up to 7.
        Round(scene, 5, "5", "5");
        Round(scene, 2, "5", "7");
    }

    [Fact]
    public void TopListsPlayersBestFirstAndRulesOpenInBrowser () {
        // Bo gets nid 1 and 9 points; Ana then signs in through the scene as nid 2 with 0.
        Post("submit", "nid", Post("login", "fbid", "2", "name", "Bo").Split(',')[0], "score", "9");
        Scene scene = new Scene(url);
        Engine.Run(0.1f);
        // After two loads only two rows may remain, so a second load must replace the first one's
        // rows.
        for (int i = 0; i < 2; i++) {
            scene.fbapp.LoadTopScore();
            Engine.Frame();
        }
        // Each row joins its labels in child order, Name, Score and Position, as in the Player
        // template; Position counts from 1, best total first.
        var rows = scene.fbapp.GridTopPlayers.transform.Cast<Transform>().Select(r => string.Join(" ", r.Cast<Transform>().Select(l => l.GetComponent<UILabel>().text)));
        Assert.Equal(new[] { "Bo 9 1", "Ana 0 2" }, rows);
        Assert.Equal("0", Label("MyTopScore"));
        StringWriter console = new StringWriter();
        Console.SetOut(console);
        scene.fbapp.OpenURL(scene.fbapp.url_pravilnik);
        Assert.Contains("OpenURL: " + scene.fbapp.url_pravilnik, console.ToString());
        // With the server stopped, a later load must leave the grid empty.
        server.Dispose();
        scene.fbapp.LoadTopScore();
        Engine.Frame();
        Assert.Empty(scene.fbapp.GridTopPlayers.transform.Cast<Transform>());
    }
}
