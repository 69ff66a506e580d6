/*
 * Asks AudioPlayer to play the title BGM resource when the scene starts.
 */
using UnityEngine;

public class TitleScene : MonoBehaviour {
    void Start()
    {
        AudioPlayer.PlayBgm("Sounds/BGM/LL04_Title");
    }

    void Update()
    {

    }
}
