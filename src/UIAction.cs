using UnityEngine;

public class UIAction : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    public void RunAction(){
        Debug.Log("RUN ACTION: "+name);
        UIPlayTween[] c1 = GetComponents<UIPlayTween>();
        foreach (UIPlayTween c in c1) {
          c.Play(true);
        }
        UIPlaySound[] c2 = GetComponents<UIPlaySound>();
        foreach (UIPlaySound c in c2) {
            c.Play();
        }
    }
}
