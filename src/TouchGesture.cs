using UnityEngine;

/// <summary>
/// Releasing a press on this object plays the tap sound and moves the game to Continue.
/// </summary>
public class TouchGesture : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	void OnPress( bool press )
	{
		// Acts on release, not on press down.
		if( !press )
		{
			GameManager.Instance.AudioSEManager.GetAudioSource( AudioSEManager.SEType.UITap ).Play();
			GameManager.Instance.SetStatus( GameManager.GameStatus.Continue , false );
		}
	}
}
