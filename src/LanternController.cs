/*
 * Counts a lantern as lit the first time a Player-layer object enters its trigger. It then calls
 * GameManager.LitLantern, starts the ignite animation and raises the sorting order; fired stops
 * repeats. Every entry or exit puts the player behind or in front, and each exit shrinks the dark
 * area.
 */
using UnityEngine;

public class LanternController : MonoBehaviour {

	private bool fired;
	private Rigidbody2D rigid;
	private Animator lightAnim;

	public GameManager gameManager;
	public TimeManager timeManager;

	// Use this for initialization
	void Start () {
		rigid = GetComponent<Rigidbody2D>();
		lightAnim = GetComponent<Animator>();
		// Replaces any inspector value with the singleton instance.
		gameManager = Singleton<GameManager>.Instance;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter2D(Collider2D col){
		if(LayerMask.LayerToName(col.gameObject.layer) == "Player"){
			Debug.Log("入りました name is = " + col.gameObject.name);
			var player = col.gameObject.GetComponent<Player>();
			player.BehindLantern();
			if(!fired){
				gameManager.LitLantern();
				lightAnim.SetBool("isIgnite",true);
				gameObject.GetComponent <SpriteRenderer>().sortingOrder=15;
			}
			fired = true;
		}
	}

	void OnTriggerExit2D(Collider2D col){
		if(LayerMask.LayerToName(col.gameObject.layer) == "Player"){
			
			Debug.Log("出ました");
			var player = col.gameObject.GetComponent<Player>();
			player.FrontLantern();
			gameManager.ShrinkDarkArea();
		}
	}

}
