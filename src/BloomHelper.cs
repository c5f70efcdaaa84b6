using UnityEngine;

/// <summary>
/// Sets blur strength once at start based on screen height.
/// </summary>
public class BloomHelper : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	    BloomEffect be = GetComponent<BloomEffect>();
        if (be != null)
        {
            // Screens 1920 pixels or taller get a wider blur with one downsample step; smaller
            // screens get a narrow blur and none.
            if (Screen.height >= 1920)
            {
                be.BlurSize = 50;
                be.BlurDownsample = 1;
            }
            else
            {
                be.BlurSize = 10;
                be.BlurDownsample = 0;
            }
        }
	}

	// Update is called once per frame
	void Update ()
	{
	
	}
}
