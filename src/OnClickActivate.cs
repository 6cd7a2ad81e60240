/*
 * Runs the assigned UIAction when NGUI sends this object an OnClick message.
 */
using UnityEngine;

public class OnClickActivate : MonoBehaviour {
    public UIAction obj;
    void OnClick (){
        obj.RunAction();
    }
}
