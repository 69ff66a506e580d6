/*
 * Empty component: its Start and Update do nothing.
 */
using UnityEngine;

public class StageMusic : MonoBehaviour
{

    void Start()
    {
        
    }

    void Update()
    {

    }
}
