using UnityEngine;

public class FriendsFlagImage : MonoBehaviour {

	[SerializeField]
	GUITexture m_GuiTexture;

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	
	}

	public void SetTexture( Texture2D texture )
	{
		m_GuiTexture.texture = texture;

		// A zero inset makes the texture use the object's transform scale for its size rather than
		// a pixel size.
		m_GuiTexture.pixelInset = new Rect( 0.0f,0.0f,0.0f,0.0f );
	}
}
