/*
 * After a 3-second delay, fades the Image on this object to transparent over 1.5 seconds and then
 * loads the "Start" scene. A click or touch at any time during the wait or the fade loads "Start"
 * at once.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class FadeOut : MonoBehaviour {

	void Start()
	{
		// The "delay" of 3 seconds holds the image fully opaque before the 1.5-second fade begins,
		// so the automatic scene change happens about 4.5 seconds after Start.
		iTween.ValueTo(gameObject, iTween.Hash("from", 1, "to", 0, "time", 1.5f, "delay", 3.0f,
		                                         "onupdate", "SetAlpha",
		                                         "oncomplete", "EndAction",
		                                        "oncompletetarget", gameObject));
	}

	void Update()
	{
        // 画面をタッチしたらスタート画面
        if (Input.GetMouseButtonDown(0))
        {
            SceneManager.LoadScene("Start");
        }
	}

	void SetAlpha(float val)
	{
		Color color = GetComponent<Image>().color;
		color.a = val;
		GetComponent<Image>().color = color;
	}

	void EndAction()
	{
		SceneManager.LoadScene("Start");
	}
}
