using System;
using System.Globalization;
using UnityEngine;

// The start: does the engine's part. Starts the score server stand-in, loads the scene,
// then reads commands until end of input and prints the labels on screen after each.
public static class Program {
    public static void Main () {
        string server = "http://127.0.0.1:" + (Environment.GetEnvironmentVariable("SCORE_PORT") ?? "8080") + "/";
        using (ScoreServer scores = new ScoreServer(server, "scores.txt")) {
            Scene scene = new Scene(server);
            string line;
            while ((line = Console.ReadLine()) != null) {
                string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                switch (words.Length == 0 ? "" : words[0]) {
                    case "wait": Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
                    case "play": scene.app.StartGame(); break;
                    case "top": scene.fbapp.LoadTopScore(); break;
                    case "rules": scene.fbapp.OpenURL(scene.fbapp.url_pravilnik); break;
                    case "menu": scene.menuButton.SendMessage("OnClick"); break;
                    case "key": Engine.Press(words[1]); break;
                    default: Console.WriteLine("commands: wait S, play, top, rules, menu, key K"); continue;
                }
                if (words[0] != "wait") {
                    // The frame that takes the player's input.
                    Engine.Frame();
                }
                foreach (UILabel label in Engine.Active<UILabel>()) {
                    Console.WriteLine(label.name + ": " + label.text);
                }
            }
        }
    }
}
