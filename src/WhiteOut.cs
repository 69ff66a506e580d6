/*
 * When the scene starts, waits 1 second, then fades the Image on this object from opaque to
 * transparent over 0.8 seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class WhiteOut : MonoBehaviour {
	
	void Start () {
		iTween.ValueTo(gameObject, iTween.Hash("from", 1, "to", 0, "time", 0.8f, "delay", 1f,
                                                "onupdate", "SetAlpha",
                                                "oncomplete", "EndAction",
                                                "oncompletetarget", gameObject));
	}
	
	void Update () {
		
	}
	
	/// <summary>
	/// This is called on each tween update and changes only the alpha of the Image colour.
	/// </summary>
	void SetAlpha (float val) {
		Color color = GetComponent<Image>().color;
		color.a = val;
		GetComponent<Image>().color = color;
	}
}
