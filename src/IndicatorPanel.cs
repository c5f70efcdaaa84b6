/*
 * Enabling starts a coroutine whose only step is a zero-second wait, and disabling calls
 * StopIndicator; neither changes any other state.
 */
using UnityEngine;
using System.Collections;

public class IndicatorPanel : MonoBehaviour
{
	void Start ()
    {
	
	}
	
	void Update ()
    {
	
	}
    void OnEnable()
    {
        StartCoroutine(StartIndicator());
    }
    void OnDisable()
    {
        StopIndicator();
    }

    IEnumerator StartIndicator()
    {
        yield return new WaitForSeconds(0.0f);
    }

    void StopIndicator()
    {
    }
}
