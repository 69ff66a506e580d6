/*
 * Fades in the stage-clear window. Start plays the clear sound and tweens Alpha linearly from 0 to
 * 1 over fadeTime. Each step sets the CanvasRenderer alpha, and resultUIParts appears once the
 * tween finishes.
 */
using UnityEngine;
using DG.Tweening;

public class GameClearWindow : MonoBehaviour {

	public GameObject resultUIParts;

	[HideInInspector]
	public GameManager gameManager;
	public float fadeTime;
	private float alpha; 
	public float Alpha { 
		get {
			return alpha;
		} 
		set {
			alpha = value;
			GetComponent<CanvasRenderer>().SetAlpha(alpha);
		}
	}

	// Use this for initialization
	void Start () {
		gameManager = Singleton<GameManager>.Instance;
		AudioPlayer.PlaySe("Sounds/BGM/LL02_Clear");
		DOTween.To(() => Alpha, (n) => {Alpha = n; }, 1F,fadeTime).SetEase(Ease.Linear).OnComplete(()=>{
			resultUIParts.SetActive(true);
		});
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
