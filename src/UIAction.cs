using UnityEngine;

public class UIAction : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    /// <summary>
    /// Plays every UIPlayTween forward and every UIPlaySound on this object.
    /// </summary>
    public void RunAction(){
        Debug.Log("RUN ACTION: "+name);
        foreach (UIPlayTween c in GetComponents<UIPlayTween>()) {
          c.Play(true);
        }
        foreach (UIPlaySound c in GetComponents<UIPlaySound>()) {
            c.Play();
        }
    }
}
