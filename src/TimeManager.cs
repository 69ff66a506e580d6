/*
 * Counts down the 180-second stage limit, shows it as MM:SS and fires timeUpAction once the
 * countdown ends. When 60 seconds or less remain, it stops the player once and runs
 * DoPlayerSizeToSmall, which shrinks the dark area and switches the player to its small animation.
 * StopTime and Init let other code freeze or restart the countdown.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TimeManager : MonoBehaviour {

    /// <summary>
    /// Once true, Update does nothing further, so timeUpAction can fire only once until Init or
    /// Start clears the flag.
    /// </summary>
    bool bTimeUp;

    //残り時間
    public float timeLeft;
    //総制限時間
    public const float TOTAL_TIME = 180f;
    //時間が経過するテキスト
    public Text timeText;

    // タイムアップ時に行うアクション
    public System.Action timeUpAction;

    public DarkArea darkArea;

    public Player player;

    private bool isCalledDoPlayerSizeToSmall = false;

	void Start () {
        bTimeUp = false;
	    timeLeft = TOTAL_TIME;
	}

    public void Init() {
        // Restores the full limit without resetting isCalledDoPlayerSizeToSmall.
        timeLeft = TOTAL_TIME;
        bTimeUp = false;
    }

	void Update () {

        // 0にならずに0.99くらいになることがあるので
        // 0以下ではなく1以下にしておく
        if (!bTimeUp) {
            if (timeLeft > 1) {
                // 徐々に時間が減っていく
                timeLeft -= Time.deltaTime;
                // For example, with 125.7 seconds left, min is 2 and sec is 5, so the text shows
                // "02:05".
                int min = Mathf.FloorToInt(timeLeft / 60);
                int sec = Mathf.FloorToInt(timeLeft % 60);
                string timerText = string.Format("{0:D2}:{1:D2}", min, sec);
                timeText.text = timerText;

                //残り一分になったら
                if(timeLeft <= 60 && isCalledDoPlayerSizeToSmall == false)
                {
                    player.StopPlayerMove();
                    DoPlayerSizeToSmall();
                }

            }

            else {
                // The text is updated only in the branch above, so its last value is whatever was
                // shown on the final frame before this one.
                bTimeUp = true;

                if (timeUpAction != null) {
                    // timeUpAction.Invokeはdelegateを実行する
                    timeUpAction.Invoke();
                }
            }
        }
	}
    /// <summary>
    /// タイムアップ時に呼び出すメソッド
    /// </summary>
    public void StopTime() {
        // Stops the countdown without invoking timeUpAction.
        this.bTimeUp = true;
    }

    public void DoPlayerSizeToSmall()
    {
        // DOTween animates the dark area's scale to this value over 1 second.
        darkArea.transform.DOScale(new Vector3(2.1f, 2.1f, -1.96f), 1f);
        darkArea.player.GetComponent<Animator>().SetBool("isMini", true);
        Vector3 nextPos = darkArea.player.GetComponent<Player>().fireAnimGo.transform.localPosition;
        // The flame object's local y is set to a fixed value to fit the small candle sprite.
        nextPos.y = 0.209f;
        darkArea.player.GetComponent<Player>().fireAnimGo.transform.localPosition = nextPos;
        isCalledDoPlayerSizeToSmall = true;
    }

}
