using UnityEngine;

public class FollowCamera : MonoBehaviour {

	public GameObject player;
	public Camera camera;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// This follows the player in the physics step. The z of -10 keeps the camera behind the 2D
	/// scene.
	/// </summary>
	void FixedUpdate() {
		transform.position = new Vector3(player.transform.position.x,player.transform.position.y,-10);
	}


}
