/*
 * Reflects GameManager.litCount on the lantern icons each frame. At a count of 1, 2 or 3, the
 * matching lanternUI Animator gets isSwichOn set true. Nothing here sets it back, so lit icons
 * stay lit.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CandleUIController : MonoBehaviour {

	public Animator[] lanternUI;
	public GameManager gameManager;
	public GameObject UILantern1;
	public GameObject UILantern2;
	public GameObject UILantern3;

	public GameObject stage1txt;
	public GameObject stage2txt;
	public GameObject stage3txt;

	// Use this for initialization
	void Start () {
	         
	}
	
	// Update is called once per frame
	void Update () {

		if (gameManager.litCount == 1) {
			lanternUI[0].SetBool("isSwichOn",true);
		}
		if (gameManager.litCount == 2) {
			lanternUI[1].SetBool("isSwichOn",true);
		}

		if (gameManager.litCount == 3) {
			lanternUI[2].SetBool("isSwichOn",true);
		}
	}

}
