/*
 * Fades in the game-over window. Start plays the game-over sound and tweens Alpha linearly from 0
 * to 1 over fadeTime through the CanvasRenderer, activating resultUIParts only when the tween
 * completes.
 */
using UnityEngine;
using DG.Tweening;

public class GameOverWindow : MonoBehaviour {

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
		AudioPlayer.PlaySe("Sounds/BGM/GAMEOVER");
		DOTween.To(() => Alpha, (n) => {Alpha = n; }, 1F,fadeTime).SetEase(Ease.Linear).OnComplete(()=>{
			resultUIParts.SetActive(true);
		});
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
