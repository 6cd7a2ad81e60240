/*
 * Signs the player in through the Facebook SDK and links the account to a score server. Control
 * runs as a callback chain: Start calls FB.Init, OnInitComplete requests read permissions,
 * HandleLogin asks the Graph API for name and email, and HandleMe stores them and starts LoadMe.
 * LoadMe posts them to url_login and reads back nid and score. ProfileLoaded turns true only at
 * the end of that chain and is polled by App; nid and score are then shared with SubmitGame and
 * the top-score list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using Facebook.MiniJSON;

public class AppFacebook : MonoBehaviour {
    List<object> topplayers;
    public string url_topscore = "https://scores.example/quizcms/topscore";
    public string nid;
    public string name;
    public string fbid;
    public string email;
    /// <summary>
    /// Server-held total kept as text; set by LoadMe and incremented by App at the end of each
    /// round.
    /// </summary>
    public string score;
    public GameObject GridTopPlayers;
    public GameObject PlayerPrefab;
    public UILabel MyTopScore;
    public string url_submit;
    public string url_login;
    public string url_pravilnik;
    public bool ProfileLoaded;
    public UILabel DebugLabel;

    // Use this for initialization
    void Start (){
        name = string.Empty;
        email = string.Empty;
        fbid = string.Empty;
        nid = string.Empty;
        ProfileLoaded = false;
        FB.Init(this.OnInitComplete, this.OnHideUnity);
        Debug.Log("FB.Init() called with " + FB.AppId);
    }
    private void OnInitComplete() 
    {
        string logMessage = string.Format( "OnInitCompleteCalled IsLoggedIn='{0}' IsInitialized='{1}'", FB.IsLoggedIn, FB.IsInitialized);
        Debug.Log(logMessage);
        DebugLabel.text += logMessage + "\n";
        List<string> perms = new List<string>();
        perms.Add("public_profile");
        perms.Add("email");
        perms.Add("user_friends");
        // HandleLogin receives the outcome; only a successful response moves the chain on.
        FB.LogInWithReadPermissions(perms, HandleLogin);
    }
    protected void HandleLogin(IResult result)
    {
        if (result == null)
        {
            Debug.Log("Null Response\n");
            return;
        }

        // Some platforms return the empty string instead of null.
        if (!string.IsNullOrEmpty(result.Error))
        {
            Debug.Log("Error Response:\n" + result.Error);
        }
        else if (result.Cancelled)
        {
            Debug.Log("Cancelled Response:\n" + result.RawResult);
        }
        else if (!string.IsNullOrEmpty(result.RawResult))
        {
            DebugLabel.text += "Success Response\n";
            Debug.Log("Success Response");
            // Only this branch continues the chain; the other outcomes just log, leaving
            // ProfileLoaded false.
            FB.API("/me?fields=name,email", HttpMethod.GET, this.HandleMe);
        }
        else
        {
            Debug.Log("Empty Response\n");
        }
    }
    protected void HandleMe(IResult result){
        if (result == null)
        {
            Debug.Log("Null Response\n");
            return;
        }
        
        // Some platforms return the empty string instead of null.
        if (!string.IsNullOrEmpty(result.Error))
        {
            Debug.Log("Error Response:\n" + result.Error);
        }
        else if (result.Cancelled)
        {
            Debug.Log("Cancelled Response:\n" + result.RawResult);
        }
        else if (!string.IsNullOrEmpty(result.RawResult))
        {
            DebugLabel.text += "Success Response:\n" + result.RawResult + "\n";
            Debug.Log("Success Response:\n" + result.RawResult);
            // The /me response is a JSON object; its name, id and email keys fill the fields
            // LoadMe sends.
            var dict = Json.Deserialize(result.RawResult) as IDictionary;
            name =  dict["name"].ToString();
            fbid =  dict["id"].ToString();
            email = dict["email"].ToString();
            StartCoroutine(LoadMe());
        }
        else
        {
            Debug.Log("Empty Response\n");
        }
    }
    void OnHideUnity(bool isGameShown){
        
    }
    IEnumerator LoadMe (){
        WWWForm form = new WWWForm();
        form.AddField ("fbid", fbid);
        form.AddField ("name", name);
        form.AddField ("email", email);
        // yield return suspends the coroutine until the post to url_login completes.
        WWW download = new WWW(url_login,form);
        yield return download;
        if(!string.IsNullOrEmpty(download.error)) {
            DebugLabel.text += "Error downloading: " + download.error + "\n";
            print( "Error downloading: " + download.error);
        } else { 
            ProfileLoaded = true;
            // The reply is expected as comma-separated text, nid first and score second, e.g.
            // "42,150" gives nid "42" and score "150".
            string[] ret = download.text.Split(',');
            nid = ret[0];
            score = ret[1];
            Debug.Log(download.text);
            DebugLabel.text += "Success Response FINAL: " + download.text + "\n";
        } 
    }
    public void SubmitGame(int Score){
        // Starts the upload coroutine and returns at once; the result is only logged.
        StartCoroutine(Submit_Game(Score));
    }
    IEnumerator Submit_Game(int Score){
        WWWForm form = new WWWForm ();
        // Scores are filed under the server-side nid from LoadMe, not the Facebook id.
        form.AddField ("nid", nid);
        form.AddField ("score", Score.ToString());
        Debug.Log (nid + " " + Score + " " + url_submit);
        WWW download = new WWW (url_submit, form);
        yield return download;
        if(!string.IsNullOrEmpty(download.error)) {  
            print( "Error downloading: " + download.error);
        } else {
            Debug.Log(download.text);
        } 
    }
    public void OpenURL(string url){
        Application.OpenURL(url);
    }
    public void LoadTopScore(){
        StartCoroutine(LoadTopPlayers());
    }
    IEnumerator LoadTopPlayers(){
        Debug.Log("Loading players..");
        // Shows the locally held total at once, before the list arrives.
        MyTopScore.text = score;
        // Old rows are cleared before the request so repeated calls do not stack rows; if the
        // reply isn't a JSON object the grid stays empty.
        NGUITools.DestroyChildren(GridTopPlayers.transform);
        WWW www = new WWW(url_topscore);
        yield return www;
        Debug.Log(www.text);
        var result = Json.Deserialize(www.text) as Dictionary<string, object>;
        if (result == null) yield break;
        // Expects a "Player" array whose entries are objects with string Name, Score and Position
        // values.
        topplayers = (List<object>) result["Player"];
        for ( int i = 0; i < topplayers.Count; i++ ) {
            var playerDict = (Dictionary<string, object>) topplayers[i];
            GameObject pl = NGUITools.AddChild(GridTopPlayers,PlayerPrefab);
            // Each prefab instance is filled by matching its direct children by name; children
            // with other names are left unchanged.
            foreach (Transform child in pl.transform) {
                if (child.name == "Name"){
                    child.GetComponent<UILabel>().text = (string)playerDict["Name"];
                }
                if (child.name == "Score"){
                    child.GetComponent<UILabel>().text = (string)playerDict["Score"];
                }
                if (child.name == "Position"){
                    child.GetComponent<UILabel>().text = (string)playerDict["Position"];
                }
            }
        }
        // Lays out the grid once, after all rows are added.
        GridTopPlayers.GetComponent<UIGrid>().Reposition();
    }


}
