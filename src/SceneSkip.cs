/*
 * Provides button handlers that load the Start, Title, Select and stage scenes. The Select and
 * stage handlers set the "click" flag on transitionAnime and start a coroutine that waits 1.7
 * seconds before loading, giving the transition animation time to play. toStart and toTitle load
 * immediately.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneSkip : MonoBehaviour
{
    public Animator transitionAnime;
    public Animator transitionAnime2;
    // Use this for initialization
    void Start()
    {

    }

    public void toStart()
    {
        SceneManager.LoadScene("Start");
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnClickTouchToStart()
    {
        transitionAnime.SetBool("click", true);
        // StartCoroutine with a string finds the coroutine by method name, so renaming GotoTitle
        // without updating this string stops the coroutine from being found.
        StartCoroutine("GotoTitle");
    }

    IEnumerator GotoTitle()
    {
        // The wait here is zero seconds, so, unlike the 1.7-second routes, the Title load is not
        // held back for the transition animation.
        yield return new WaitForSeconds(0f);
        SceneManager.LoadScene("Title");
    }

    public void toTitle()
    {
        SceneManager.LoadScene("Title");
    }

    public void toSelect()
    {
        transitionAnime.SetBool("click", true);
        StartCoroutine("GotoSelect");
    }

    IEnumerator GotoSelect()
    {
        // Set the "click" flag before starting the coroutine so that the 1.7-second wait overlaps
        // the transition animation.
        yield return new WaitForSeconds(1.7f);
        SceneManager.LoadScene("Select");
    }

    public void toStage()
    {
        transitionAnime.SetBool("click", true);
        StartCoroutine("GotoStage1");
    }

    IEnumerator GotoStage1()
    {
        yield return new WaitForSeconds(1.7f);
        SceneManager.LoadScene("Stage1");
    }

    public void toStage2()
    {
        transitionAnime.SetBool("click", true);
        StartCoroutine("GotoStage2");
    }

    IEnumerator GotoStage2()
    {
        yield return new WaitForSeconds(1.7f);
        SceneManager.LoadScene("Stage2");
    }

    public void toStage3()
    {
        transitionAnime.SetBool("click", true);
        StartCoroutine("GotoStage3");
    }

    IEnumerator GotoStage3()
    {
        yield return new WaitForSeconds(1.7f);
        SceneManager.LoadScene("Stage3");
    }
}
