/*
 * Passes a press on this object, received through NGUI's OnPress message, to the TouchScreen
 * callback assigned from outside.
 */
using UnityEngine;

public class GameOverTouchGesture : MonoBehaviour
{
    protected GameOverPanel.TouchScreen m_CallbackTouchScreen;

    public GameOverPanel.TouchScreen CallbackTouchScreen{
        set{ m_CallbackTouchScreen = value; }
    }

	
	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	}
	
	private void OnPress(bool press)
    {
        // Only a press-down fires the callback; releases, and presses while no callback is set,
        // are ignored.
        if( press && m_CallbackTouchScreen != null ) {
            m_CallbackTouchScreen();
        }
	}
    
    private void InputKeyAction()
    {
    }
    
    private void OnEnable()
    {
    }
}
