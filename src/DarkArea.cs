using UnityEngine;

public class DarkArea : MonoBehaviour {

	public GameObject player;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// This runs in the physics step so it tracks the player. The fixed z of -3 keeps the dark area
	/// at its own depth.
	/// </summary>
	void FixedUpdate() {
		transform.position = new Vector3(player.transform.position.x,player.transform.position.y,-3);
	}


}
