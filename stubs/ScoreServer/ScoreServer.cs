// Stand-in for the game's score server: login, submit and topscore over HTTP on a loopback prefix,
// with the players kept in a file so that totals last from one run to the next.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Web;

public class ScoreServer : IDisposable {
    HttpListener listener = new HttpListener();
    string playersFile;
    // Each player: nid, fbid, name, email, total score.
    List<string[]> players = new List<string[]>();

    public ScoreServer (string prefix, string playersFile) {
        this.playersFile = playersFile;
        if (File.Exists(playersFile)) {
            players = File.ReadAllLines(playersFile).Select(l => l.Split('\t')).ToList();
        }
        listener.Prefixes.Add(prefix);
        listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
    }

    void Serve () {
        while (listener.IsListening) {
            HttpListenerContext context;
            try {
                context = listener.GetContext();
            } catch (HttpListenerException) {
                return;
            }
            string answer;
            try {
                answer = Answer(context.Request);
            } catch (Exception e) {
                context.Response.StatusCode = 400;
                answer = e.Message;
            }
            byte[] body = Encoding.UTF8.GetBytes(answer);
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }

    string Answer (HttpListenerRequest request) {
        string path = request.Url.AbsolutePath.TrimEnd('/');
        if (path.EndsWith("/topscore")) {
            var top = players.OrderByDescending(p => int.Parse(p[4])).Select((p, i) => new Dictionary<string, string> {
                { "Name", p[2] }, { "Score", p[4] }, { "Position", (i + 1).ToString() } });
            return JsonSerializer.Serialize(new { Player = top.ToList() });
        }
        NameValueCollection form = HttpUtility.ParseQueryString(new StreamReader(request.InputStream).ReadToEnd());
        if (path.EndsWith("/login")) {
            string[] player = players.Find(p => p[1] == form["fbid"]);
            if (player == null) {
                player = new string[] { (players.Count + 1).ToString(), form["fbid"], "", "", "0" };
                players.Add(player);
            }
            player[2] = form["name"];
            player[3] = form["email"];
            Save();
            return player[0] + "," + player[4];
        }
        if (path.EndsWith("/submit")) {
            string[] player = players.Find(p => p[0] == form["nid"]);
            player[4] = (int.Parse(player[4]) + int.Parse(form["score"])).ToString();
            Save();
            return player[4];
        }
        throw new ArgumentException("Unknown request " + path);
    }

    void Save () {
        File.WriteAllLines(playersFile, players.Select(p => string.Join("\t", p)));
    }

    public void Dispose () {
        listener.Close();
    }
}
