/*
 * Handles the in-stage buttons for restart, next stage, top, pause and close, plus the clear
 * button. The stage routes read the current scene name and load Stage1, Stage2 or Stage3. Pausing
 * sets Time.timeScale to 0. Every route back to play restores it to 1, because timeScale is global
 * and would otherwise leave the next scene frozen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIController : MonoBehaviour
{
    //ポーズ中表示するメニュー画像
    public GameObject pauseMenu;

    public GameManager gameManager;

    void Start()
    {
        // gameManager is replaced with the Singleton instance here, overriding any Inspector
        // value.
        gameManager = Singleton<GameManager>.Instance;
    }
    
    void Update()
    {
               
    }
    /// <summary>
    /// リスタートボタンが押されたら
    /// </summary>
    public void OnClickRestartBtn()
    {
        // 現在のシーンを再読み込み
        if(Application.loadedLevelName == "Stage1") { 
            SceneManager.LoadScene("Stage1");
        }
        else if (Application.loadedLevelName == "Stage2")
        {
            SceneManager.LoadScene("Stage2");
        }
        else if (Application.loadedLevelName == "Stage3")
        {
            SceneManager.LoadScene("Stage3");
        }
        // ポーズ中なら時間の流れを元に戻す
        if (Time.timeScale == 0)
        {
            // SceneManager.LoadScene completes on a later frame, so this reset still runs after
            // the load call.
            Time.timeScale = 1;
        }
    }
    /// <summary>
    /// ネクストボタンが押されたら
    /// </summary>
    public void OnClickNextStageBtn()
    {
        if (Application.loadedLevelName == "Stage1")
        {
            SceneManager.LoadScene("Stage2");
        }
        else if (Application.loadedLevelName == "Stage2")
        {
            SceneManager.LoadScene("Stage3");
        }
        else if (Application.loadedLevelName == "Stage3")
        {
            // From Stage3, the next button reloads Stage3.
            SceneManager.LoadScene("Stage3");
        }
        // ポーズ中なら時間の流れを元に戻す
        if (Time.timeScale == 0)
        {
            Time.timeScale = 1;
        }
    }
    /// <summary>
    /// トップボタンが押されたら
    /// </summary>
    public void OnClickTopBtn()
    {
        SceneManager.LoadScene("Title");
        // ポーズ中なら時間の流れを元に戻す
        if (Time.timeScale == 0)
        {
            Time.timeScale = 1;
        }
    }

    /// <summary>
    /// ポーズ中の画面を閉じる
    /// </summary>
    public void OnClickCloseBtn()
    {
        pauseMenu.SetActive(false);
        if (Time.timeScale == 0)
        {
            Time.timeScale = 1;
        }

    }

    /// <summary>
    /// ポーズボタンが押されたら
    /// </summary>
    public void OnClickPauseBtn()
    {
        pauseMenu.SetActive(true);
        if (Time.timeScale != 0)
        {
            // A timeScale of 0 makes Time.deltaTime 0. This halts time-scaled logic such as the
            // TimeManager countdown and the player's MoveTowards step.
            Time.timeScale = 0;
        }
    }

    /// <summary>
    /// ゲームクリア
    /// </summary>
    public void OnClickContinueBtn()
    {
        
        // Loads the credits scene without touching timeScale.
        SceneManager.LoadScene("GameClear_Credits");
        
    }
}
