using UnityEngine;
using System.Collections;

public class FadeSkipScene : MonoBehaviour {

	// Use this for initialization
	void Start () {
		StartCoroutine("GotoLogo");
		AudioPlayer.PlayBgm("Sounds/BGM/LL03_Ending");
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// After 35 seconds the ending music stops and the Logo scene loads.
	/// </summary>
	IEnumerator GotoLogo(){
		
		yield return new WaitForSeconds(35.0F);
		AudioPlayer.StopBgm();
		Application.LoadLevel ("Logo");
	}
}
