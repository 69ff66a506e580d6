/*
 * Stops the background music when the Stage1 scene starts.
 */
using UnityEngine;

public class Stage1Scene : MonoBehaviour {
    
	void Start () {
        AudioPlayer.StopBgm();	
	}
	
	void Update () {
		
	}
}
