// Stand-in for the NGUI interface kit: only the members that the scripts call.
using AnimationOrTween;
using UnityEngine;

public class UILabel : MonoBehaviour {
    public string text;
}

public class UIGrid : MonoBehaviour {
    public float cellHeight = 200f;

    // Lays the children out one under another, in order.
    public void Reposition () {
        int row = 0;
        foreach (Transform child in transform) {
            child.localPosition = new Vector3(0, -cellHeight * row++, 0);
        }
    }
}

public static class NGUITools {
    public static GameObject AddChild (GameObject parent, GameObject prefab) {
        GameObject child = Object.Instantiate(prefab);
        child.transform.parent = parent.transform;
        return child;
    }

    public static void DestroyChildren (Transform t) {
        foreach (Transform child in t) {
            Object.Destroy(child.gameObject);
        }
    }
}

// No animations here: a tween ends as soon as it plays.
public class UIPlayTween : MonoBehaviour {
    public GameObject tweenTarget;
    public Direction playDirection = Direction.Forward;
    public EnableCondition ifDisabledOnPlay = EnableCondition.DoNothing;
    public DisableCondition disableWhenFinished = DisableCondition.DoNotDisable;

    public void Play (bool forward) {
        GameObject target = tweenTarget ?? gameObject;
        if (!target.activeInHierarchy) {
            if (ifDisabledOnPlay == EnableCondition.DoNothing) {
                return;
            }
            if (ifDisabledOnPlay == EnableCondition.EnableThenPlay) {
                target.SetActive(true);
            }
        }
        int played = forward ? (int)playDirection : -(int)playDirection;
        if (disableWhenFinished != DisableCondition.DoNotDisable && (int)disableWhenFinished == played) {
            target.SetActive(false);
        }
    }
}

// No audio device here: prints the clip it would play.
public class UIPlaySound : MonoBehaviour {
    public AudioClip audioClip;

    public void Play () {
        Debug.Log("Play sound: " + audioClip.name);
    }
}
