/*
 * Runs one timed round as a small state machine driven from Update. It waits for the Facebook
 * profile to load and then runs the ShowButtons action. A started round counts down 90 seconds
 * while the spawner is active. At the end it keeps the best score locally, fills the result
 * labels, submits the round's slices through AppFacebook and adds them to its coin total string.
 */
using UnityEngine;

public class App : MonoBehaviour {
    public GameObject Spawner;
    public UILabel TimeLabel;
    public UIAction EndAction;
    public UILabel HighScoreLabel;
    public UILabel LastScoreLabel;
    /// <summary>
    /// 0 waiting for the profile, 1 buttons shown, 2 round running, 3 round over.
    /// </summary>
    int GameState;
    float StartTime;
    public UIAction ShowButtons;
    public AppFacebook fbapp;
    // Use this for initialization
	void Start () {
        Application.targetFrameRate = 60;
        GameState = 0;
    }
    // Update is called once per frame
    void Update () {
        if (fbapp.ProfileLoaded && GameState==0){
            ShowButtons.RunAction();
            GameState = 1;
        }
        // Remaining seconds; e.g. StartTime 10 and Time.time 55 give 45, shown as "45" by the f0
        // format.
        float seconds = 90 - (Time.time - StartTime);
        if (GameState == 2){
            TimeLabel.text = (seconds).ToString("f0");
        }
        if (seconds <=0 && GameState == 2){
            EndGame();
        }
    }
    public void StartGame(){
        StartTime = Time.time;
        GameState = 2;
        TSD4ScoreModel.instance.primarySlices = 0;
        TSD4ScoreModel.instance.secondarySlices = 0;
        TSD4ScoreModel.instance.missed = 0;
        Spawner.SetActive(true);
    }
    public void EndGame(){
        GameState = 3;
        Spawner.SetActive(false);
        EndAction.RunAction();
        int highScore = PlayerPrefs.GetInt("HighScore", 0);
        if (highScore < TSD4ScoreModel.instance.slices){
            highScore = TSD4ScoreModel.instance.slices;
        }
        PlayerPrefs.SetInt("HighScore", highScore);
        LastScoreLabel.text = TSD4ScoreModel.instance.slices.ToString();
        HighScoreLabel.text = highScore.ToString();
        fbapp.SubmitGame(TSD4ScoreModel.instance.slices); 

        int newcoins = int.Parse(fbapp.score);
		newcoins += TSD4ScoreModel.instance.slices;
		fbapp.score = newcoins.ToString();
    }
}
