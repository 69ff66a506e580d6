/*
 * Fades the Image on this object from fully opaque to transparent over 1.5 seconds when the scene
 * starts, then destroys the object. iTween calls SetAlpha with each interpolated value and calls
 * EndAction on completion.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class FadeIn : MonoBehaviour {
	
	void Start () {	
		iTween.ValueTo(gameObject, iTween.Hash("from", 1, "to", 0, "time", 1.5f,
		                                         "onupdate", "SetAlpha",
		                                         "oncomplete", "EndAction",
		                                        "oncompletetarget", gameObject));
	}
	
	void Update () {
		
	}
	
	/// <summary>
	/// Receives each value from 1 down to 0 from the tween and writes it into the Image colour's
	/// alpha only.
	/// </summary>
	void SetAlpha (float val) {
		Color color = GetComponent<Image>().color;
		color.a = val;
		GetComponent<Image>().color = color;
	}
	
	void EndAction () {
		Destroy( gameObject );
	}
}
