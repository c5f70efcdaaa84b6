/*
 * Slides the panel up into place each time it is enabled, and returns the game to the GameOver
 * status when closed.
 */
using UnityEngine;
using System.Collections;

public class GetCoinPanel : MonoBehaviour
{
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void OnCloseButton_Click()
    {
        GameManager.Instance.SetStatus( GameManager.GameStatus.GameOver, false );
    }

    void OnEnable() 
    {
        // Starts 720 units below its resting place.
        transform.localPosition = new Vector3( 0, -720, 0 );
        StartCoroutine( Show() );
    }
    
	private IEnumerator Show()
	{
		// Uses real time, so the slide ignores Time.timeScale. It lasts 0.25 s with a cubic
		// ease-out: halfway through, f is 1 - 0.5^3 = 0.875, putting the panel at y = -90.
		float st = Time.realtimeSinceStartup;
        while( true ) {
            if( Time.realtimeSinceStartup - st > 0.25f ) {
                break;
            }
            float f = (Time.realtimeSinceStartup - st) / 0.25f;
			f = 1.0f - f;
			f = f * f * f;
			f = 1.0f - f;
			transform.localPosition = new Vector3( 0, -720 + 720 * f, 0 );
			yield return null;
		}
		transform.localPosition = new Vector3( 0, 0, 0 );
    }

}
