/*
 * Runs one stage and is reached by other scripts through Singleton<GameManager>.Instance. Start
 * sets the lantern target from the scene name, shows that stage's caption and icons, and hooks the
 * timer's time-up event to GameOver. LitLantern counts lights, scales darkArea up and calls
 * GameClear at the target. Clear and game over both stop the music and timer, hide the player and
 * HUD, and halt enemies through LevelManager.
 */
using DG.Tweening;
using UnityEngine;

public class GameManager : Singleton<GameManager>
{ 
    public int litCount;
    /// <summary>
    /// Set only for Stage1, Stage2 and Stage3; any other scene keeps the inspector value.
    /// </summary>
    public int CREAR_LIT_NUM;
    public GameObject clearText;
    public GameObject gameOverText;
    public GameObject uiParts;
    public GameObject player;

    public GameObject darkArea;

    public LevelManager levelManager;
    public TimeManager timeManager;
    public CandleUIController candleUIController;
    public AudioSource audioSource;


    void Start()
    {
        audioSource = gameObject.GetComponent<AudioSource>();
        timeManager.timeUpAction += TimeUpFunc;

        AudioPlayer.StopBgm();
        AudioPlayer.PlayBgm("Sounds/BGM/LL01_Hollow Waltz");
        

        if (Application.loadedLevelName == "Stage1")
        {
            CREAR_LIT_NUM = 2;
            candleUIController.stage1txt.SetActive(true);
            candleUIController.UILantern1.SetActive(true);
            candleUIController.UILantern2.SetActive(true);
        }
        else if (Application.loadedLevelName == "Stage2")
        {
            CREAR_LIT_NUM = 2;
            candleUIController.stage2txt.SetActive(true);
            candleUIController.UILantern1.SetActive(true);
            candleUIController.UILantern2.SetActive(true);
        }
        else if (Application.loadedLevelName == "Stage3")
        {
            CREAR_LIT_NUM = 3;
            candleUIController.stage3txt.SetActive(true);
            candleUIController.UILantern1.SetActive(true);
            candleUIController.UILantern2.SetActive(true);
            candleUIController.UILantern3.SetActive(true);
        }
    }
    
    //プレイヤーがランタンに触れたときにランタンのスクリプトから呼ばれる
    public void LitLantern()
    {
        litCount++;
        audioSource.Play();
        darkArea.transform.DOScale(new Vector3(7f, 7f, -1.96f), 1f);
        // Equality makes clear fire once, on the lantern that brings litCount to the target; in
        // Stage3 that is the third.
        if (litCount == CREAR_LIT_NUM)
        {
            GameClear();
        }
        Debug.Log("LitLantern = " + litCount);
    }

    public void ShrinkDarkArea()
    {
        // Both tests floor timeLeft, so values from 60.0 up to just under 61 match neither and the
        // dark area keeps its scale. At or above 61 it shrinks to 3.5, and below 60 to 2.1.
        if (Mathf.FloorToInt(timeManager.timeLeft) > 60)
        {
            darkArea.transform.DOScale(new Vector3(3.5f,3.5f, -1.96f), 1f);
        }
        else if (Mathf.FloorToInt(timeManager.timeLeft) < 60)
        {
            darkArea.transform.DOScale(new Vector3(2.1f,2.1f, -1.96f), 1f);
        }
    }

    public void TimeUpFunc()
    {
        Debug.Log("タイムアップしました");
        GameOver();
    }


    private void GameClear()
    {
        AudioPlayer.StopBgm();
        Debug.Log("ゲームクリア");
        player.SetActive(false);
        uiParts.SetActive(false);
        clearText.SetActive(true);
        // StopTime goes to the TimeManager on this GameObject, not to the timeManager field.
        TimeManager time = GetComponent<TimeManager>();
        time.StopTime();
        levelManager.AllStopEnemies();
    }

	public void GameOver(){
        AudioPlayer.StopBgm();
		Debug.Log("ゲームオーバー");
		player.SetActive(false);
        TimeManager time = GetComponent<TimeManager>();
        time.StopTime();
		uiParts.SetActive (false);
		gameOverText.SetActive(true);
        levelManager.AllStopEnemies();
	}

	void Update(){
		// Invoke is queued again every frame, so HideStageTxt first runs about 2.5 s after the
		// scene starts and keeps running after that.
		Invoke("HideStageTxt",2.5f);
	}

	void HideStageTxt(){
		if (Application.loadedLevelName == "Stage1")
		{
			candleUIController.stage1txt.SetActive(false);
		}
		if (Application.loadedLevelName == "Stage2")
		{
			candleUIController.stage2txt.SetActive(false);
		}
		if (Application.loadedLevelName == "Stage3")
		{
			candleUIController.stage3txt.SetActive(false);
		}
	}
}
