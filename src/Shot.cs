/*
 * Captures a set of screenshots at fixed resolutions when the C key is pressed. Start picks an
 * unused folder. A key press slows time almost to a stop and starts a loop: SetRes applies entry
 * i, InvokeRealTime waits one unscaled second, and Capture saves a PNG, advances i and calls
 * GetScreenShots again. After all 11 entries i resets, j counts the pass, entry 0 is reapplied and
 * normal time returns.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;


public class Shot : MonoBehaviour {
    
    public string folder = "ScreenShots";
    private string realFolder = "";

    /// <summary>
    /// Eleven width/height pairs per orientation, filled in Awake; the count must match the i == 11
    /// stop in GetScreenShots.
    /// </summary>
    public int[][] resolutionsP = new int[][]{new int[2], new int[2], new int[2], new int[2], new int[2], new int[2], new int[2], new int[2], new int[2], new int[2], new int[2] };
    public int[][] resolutionsL = new int[][]{new int[2], new int[2], new int[2], new int[2], new int[2], new int[2], new int[2], new int[2], new int[2], new int[2], new int[2] };
    public enum DevOrientation { Portrait, Landscape };
    public DevOrientation MyDeviceOrientation;
    public int i;
    /// <summary>
    /// Pass number, written into each file name so each pass gets distinct names.
    /// </summary>
    public int j;
    private static string persistentDataPath = null;
    void Awake (){
        resolutionsL.Initialize();
		resolutionsP[0][0] = 640; resolutionsP[0][1] = 920;
		resolutionsP[1][0] = 640; resolutionsP[1][1] = 960;
		resolutionsP[2][0] = 640; resolutionsP[2][1] = 1096;
		resolutionsP[3][0] = 640; resolutionsP[3][1] = 1136;
		resolutionsP[4][0] = 750; resolutionsP[4][1] = 1334;
		resolutionsP[5][0] = 1242; resolutionsP[5][1] = 2208;
		resolutionsP[6][0] = 768; resolutionsP[6][1] = 1004;
		resolutionsP[7][0] = 768; resolutionsP[7][1] = 1024;
		resolutionsP[8][0] = 1536; resolutionsP[8][1] = 2008;
		resolutionsP[9][0] = 1536; resolutionsP[9][1] = 2048;
		resolutionsP[10][0] = 2048; resolutionsP[10][1] = 2732;


        resolutionsL[0][0] = 960;  resolutionsL[0][1] = 600;
		resolutionsL[1][0] = 960; resolutionsL[1][1] = 640;
		resolutionsL[2][0] = 1136; resolutionsL[2][1] = 600;
		resolutionsL[3][0] = 1136; resolutionsL[3][1] = 640;
		resolutionsL[4][0] = 1334; resolutionsL[4][1] = 750;
		resolutionsL[5][0] = 2208; resolutionsL[5][1] = 1242;
		resolutionsL[6][0] = 1024; resolutionsL[6][1] = 748;
		resolutionsL[7][0] = 1024; resolutionsL[7][1] = 768;
		resolutionsL[8][0] = 2048; resolutionsL[8][1] = 1496;
		resolutionsL[9][0] = 2048; resolutionsL[9][1] = 1536;
		resolutionsL[10][0] = 2732; resolutionsL[10][1] = 2048;
    }
    void GetScreenShots (){
        // 11 is one past the last table index; resetting i before SetRes(false) reapplies entry 0
        // without capturing.
        if (i == 11) {
            i = 0;
            j++;
            SetRes(false);
            Time.timeScale = 1;
            return;
        }
        SetRes(true);
    }
    // Use this for initialization
    public void Start () {
        if (persistentDataPath == null) {
            persistentDataPath = Application.persistentDataPath;
        }
        
        Debug.Log (persistentDataPath);
        realFolder = folder;

        int count = 1;
        // Finds the first free name: with ScreenShots and ScreenShots1 present, the loop settles
        // on ScreenShots2.
        while (Directory.Exists(realFolder)) {
            realFolder = folder + count.ToString();
            count++;
        }
        realFolder = Directory.CreateDirectory (realFolder).FullName;

    }
    void Update () {
        if (Input.GetKeyDown("c")) {
            // Almost freezes game time so the scene barely changes between shots; the waits use
            // unscaled time so they still advance.
            Time.timeScale = 0.001f;
            GetScreenShots();
        }
    }
    void SetRes (bool continueshot){
        if (MyDeviceOrientation == DevOrientation.Landscape) {
            Screen.SetResolution(resolutionsL[i][0],resolutionsL[i][1],false);
        } else {
            Screen.SetResolution(resolutionsP[i][0],resolutionsP[i][1],false);
        }
        // Capture is reached by name through SendMessage, so renaming it breaks the loop; the
        // one-second wait lets the new resolution take effect first.
        if(continueshot)
            InvokeRealTime("Capture",1);
    }
    void Capture (){
        // E.g. a 640x960 screen in pass 0 gives shot-640x960-0.png; the size is read back from
        // Screen, not from the table.
        string filename = string.Format("{0}/shot-{1:D}x{2:D}-{3:D}.png", realFolder, Screen.width, Screen.height, j);
        Application.CaptureScreenshot(filename);
        i++;
        GetScreenShots();
    }

    public void InvokeRealTime(string functionName, float delay){
            StartCoroutine(InvokeRealTimeHelper(functionName, delay));
     }
 
     IEnumerator InvokeRealTimeHelper(string functionName, float delay){
            var timeElapsed = 0.0f;
            while(timeElapsed < delay){
                // Unscaled delta time keeps the delay in real seconds despite the 0.001 time
                // scale.
                timeElapsed += Time.unscaledDeltaTime;
                yield return null;
            }
            SendMessage(functionName);
     }
}
