/*
 * Shows the how-to-play popup from one button handler and hides it from another; popup must be
 * assigned in the Inspector.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class HowToPlay : MonoBehaviour
{
    public GameObject popup;

    void Start()
    {

    }
    void Update()
    {

    }

    /// <summary>
    /// 遊び方ボタンが押された時
    /// </summary>
    public void OnClickHTPBtn()
    {
        popup.SetActive(true);
    }

    /// <summary>
    /// 閉じるボタンが押された時
    /// </summary>
    public void OnClickCloseBtn()
    {
        popup.SetActive(false);
    }
}
