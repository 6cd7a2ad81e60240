using AnimationOrTween;
using UnityEngine;

// The game's scene, built in code as Unity would load it, with the score server's URLs.
public class Scene {
    public App app;
    public AppFacebook fbapp;
    public GameObject menuButton;

    public Scene (string server) {
        // Without this, behaviours from an earlier scene would stay in the engine's list and keep
        // getting Update calls.
        Engine.Reset();
        GameObject root = new GameObject("UI Root");
        fbapp = Add<AppFacebook>(root, "AppFacebook");
        fbapp.url_login = server + "login";
        fbapp.url_submit = server + "submit";
        fbapp.url_topscore = server + "topscore";
        fbapp.url_pravilnik = server + "pravilnik";
        fbapp.DebugLabel = Label(root, "Debug", "");
        fbapp.MyTopScore = Label(root, "MyTopScore", "");
        fbapp.GridTopPlayers = Add<UIGrid>(root, "Grid").gameObject;
        GameObject prefabs = Child(root, "Prefabs");
        // The inactive holder keeps the Player template and its labels out of Engine.Active.
        // Copies placed under the grid are active, because only the holder is switched off.
        prefabs.SetActive(false);
        fbapp.PlayerPrefab = Child(prefabs, "Player");
        Label(fbapp.PlayerPrefab, "Name", "");
        Label(fbapp.PlayerPrefab, "Score", "");
        Label(fbapp.PlayerPrefab, "Position", "");

        app = Add<App>(root, "App");
        app.fbapp = fbapp;
        app.TimeLabel = Label(root, "Time", "90");
        app.Spawner = Child(root, "Spawner");
        app.Spawner.SetActive(false);
        GameObject menuPanel = Child(root, "MenuPanel");
        menuPanel.SetActive(false);
        Label(menuPanel, "Menu", "play, top, rules");
        // Show's tween enables the inactive menu panel when it plays, so the Menu label is found
        // by Engine.Active only after that.
        app.ShowButtons = Show(root, "ShowButtons", menuPanel);
        GameObject endPanel = Child(root, "EndPanel");
        endPanel.SetActive(false);
        app.LastScoreLabel = Label(endPanel, "LastScore", "");
        app.HighScoreLabel = Label(endPanel, "HighScore", "");
        app.EndAction = Show(root, "EndAction", endPanel);
        app.EndAction.gameObject.AddComponent<UIPlaySound>().audioClip = new AudioClip { name = "end" };

        OnClickActivate menu = Add<OnClickActivate>(endPanel, "Menu");
        menuButton = menu.gameObject;
        menu.obj = menuButton.AddComponent<UIAction>();
        UIPlayTween hide = menuButton.AddComponent<UIPlayTween>();
        hide.tweenTarget = endPanel;
        hide.playDirection = Direction.Reverse;
        // Set to switch the end panel off after it plays in reverse.
        hide.disableWhenFinished = DisableCondition.DisableAfterReverse;

        Add<Shot>(root, "Shot");
    }

    static GameObject Child (GameObject parent, string name) {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go;
    }

    /// <summary>
    /// Creates a named child and returns only the added component; the grid's object is reached
    /// through its gameObject.
    /// </summary>
    static T Add<T> (GameObject parent, string name) where T : Component, new() {
        return Child(parent, name).AddComponent<T>();
    }

    static UILabel Label (GameObject parent, string name, string text) {
        UILabel label = Add<UILabel>(parent, name);
        label.text = text;
        return label;
    }

    static UIAction Show (GameObject parent, string name, GameObject target) {
        UIAction action = Add<UIAction>(parent, name);
        UIPlayTween tween = action.gameObject.AddComponent<UIPlayTween>();
        tween.tweenTarget = target;
        tween.ifDisabledOnPlay = EnableCondition.EnableThenPlay;
        return action;
    }
}
