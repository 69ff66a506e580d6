/*
 * Steps six candle icons through their burn stages from the countdown in timeManager. Each frame,
 * the remaining time is floored to whole seconds and compared with fixed marks. At each mark, a
 * candle's animator gets "isFire", then "isFire2", then "isLost", and the next candle is lit.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimeUIController : MonoBehaviour
{
    GameObject timeUI1;
    public TimeManager timeManager;
    /// <summary>
    /// Indices 0 to 5 are used, so the array needs at least six animators.
    /// </summary>
    public Animator[] candleUIAnims;


    // Use this for initialization
    void Start()
    {
        // Candle 0 is lit from the start; the other candles are lit as earlier ones burn out.
        candleUIAnims[0].SetBool("isFire", true);
        
    }

    // Update is called once per frame
    void Update()
    {
        // The mark matches for the whole second the floored value stays there, so the flag is set
        // on every frame of that second. For example, timeLeft 165.4 floors to 165 and sets candle
        // 0's "isFire2".
        if(Mathf.FloorToInt(timeManager.timeLeft) == 165)
        {
            candleUIAnims[0].SetBool("isFire2", true);
        }
        // Candle 0 burns out at 151 instead of 150. Candle 1 is lit both here and again at 150.
        if (Mathf.FloorToInt(timeManager.timeLeft) == 151)
        {
            candleUIAnims[0].SetBool("isLost", true);
            candleUIAnims[1].SetBool("isFire", true);
        }
        if (Mathf.FloorToInt(timeManager.timeLeft) == 150)
        {
            candleUIAnims[1].SetBool("isFire", true);
        }
        if (Mathf.FloorToInt(timeManager.timeLeft) == 135)
        {
            candleUIAnims[1].SetBool("isFire2", true);
        }
        if (Mathf.FloorToInt(timeManager.timeLeft) == 120)
        {
            candleUIAnims[1].SetBool("isLost", true);
            candleUIAnims[2].SetBool("isFire", true);
        }
        if (Mathf.FloorToInt(timeManager.timeLeft) == 105)
        {
            candleUIAnims[2].SetBool("isFire2", true);
        }
        if (Mathf.FloorToInt(timeManager.timeLeft) == 90)
        {
            candleUIAnims[2].SetBool("isLost", true);
            candleUIAnims[3].SetBool("isFire", true);
        }
        if (Mathf.FloorToInt(timeManager.timeLeft) == 75)
        {
            candleUIAnims[3].SetBool("isFire2", true);
        }
        if (Mathf.FloorToInt(timeManager.timeLeft) == 60)
        {
            candleUIAnims[3].SetBool("isLost", true);
            candleUIAnims[4].SetBool("isFire", true);
        }
        if (Mathf.FloorToInt(timeManager.timeLeft) == 45)
        {
            candleUIAnims[4].SetBool("isFire2", true);
        }
        if (Mathf.FloorToInt(timeManager.timeLeft) == 30)
        {
            candleUIAnims[4].SetBool("isLost", true);
            candleUIAnims[5].SetBool("isFire", true);
        }
        if (Mathf.FloorToInt(timeManager.timeLeft) == 15)
        {
            candleUIAnims[5].SetBool("isFire2", true);
        }
        // This matches only if the countdown's final value falls below 1. TimeManager stops
        // subtracting once timeLeft is 1 or less, so a final value of exactly 1 never reaches 0.
        if (Mathf.FloorToInt(timeManager.timeLeft) == 0)
        {
            candleUIAnims[5].SetBool("isLost", true);
        }
        
    }
}
