/*
 * On-screen "+points" label that floats upward and then removes itself.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PointObj : MonoBehaviour {
    public Text pointTxt;
	// Use this for initialization
	void Start () {
        this.name = "point";
	}
    public void SetPoint(string point){
        pointTxt.text = "+"+point;
        Hashtable hash = new Hashtable ();
        hash.Add ("y", 1f);
        hash.Add ("time", 0.5f);
        hash.Add ("oncompletetarget", this.gameObject);
        hash.Add ("oncomplete", "DestroyObj");
        // iTween moves the label up one unit over half a second and then calls DestroyObj on this
        // object by name.
        iTween.MoveAdd (this.gameObject, hash);
    }
    private void DestroyObj(){
        Destroy (this.gameObject);
    }
}
