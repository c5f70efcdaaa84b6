// Stand-in for the SocialConnector plug-in (the OS share sheet): src/ScreenShotCamera.cs calls
// SocialConnector.Share(text, url, imagePath) from the global namespace. Nothing is shared here;
// what would be shared is logged.

using UnityEngine;

public static class SocialConnector
{
	public static void Share(string text, string url, string textureUrl)
	{
		Debug.Log("[Share stand-in] text: " + text + ", url: " + url + ", image: " + textureUrl);
	}
}
