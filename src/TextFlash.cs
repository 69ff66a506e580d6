/*
 * Toggles this object's Renderer on and off every 0.9 seconds for as long as the object is active,
 * making it blink.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TextFlash : MonoBehaviour
{
    
    void Start()
    {
        StartCoroutine("Flash");
    }
    IEnumerator Flash()
    {
        Renderer renderer = GetComponent<Renderer>();

        while (true)
        {
            // Each pass flips visibility, so one full on-and-off cycle takes 1.8 seconds.
            renderer.enabled = !renderer.enabled;
            yield return new WaitForSeconds(0.9f);
        }
    }
    // Update is called once per frame
    void Update()
    {

    }
}
