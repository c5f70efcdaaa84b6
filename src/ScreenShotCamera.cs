/*
 * Renders a 512x512 shot of the stage or gacha result, passes it through a frame camera, saves it
 * as a PNG and hands it with text to SocialConnector.Share. ShareScreenShot picks the camera and
 * starts the _ShareScreenShot coroutine. The coroutine renders that camera into a temporary
 * texture shown on m_CaptureMesh, then renders m_FrameCamera into a second texture that is read
 * back and encoded. CopyCameraPosition and SetPlayerParam store a pose and player data that the
 * coroutine uses later, so they belong before the share call.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class ScreenShotCamera : MonoBehaviour {

    #region 定数

    #endregion

    #region デリゲート

    public delegate void StartSocialConnecter ();

    #endregion

    #region class/enum

    #endregion

    #region メンバー変数

	[SerializeField]
	private Camera m_StageCamera = null;
	[SerializeField]
	private Camera m_GachaResultCamera = null;
	[SerializeField]
	private Camera m_FrameCamera = null;
	[SerializeField]
	private UILabel m_ScoreLabel = null;
	[SerializeField]
	private UILabel m_HighScoreLabel = null;
	[SerializeField]
	private MeshRenderer m_CaptureMesh = null;
	[SerializeField]
	private GameObject m_GachaBG = null;

	private RenderTexture m_CaptureTexture = null;
	private RenderTexture m_FrameTexture = null;

	[SerializeField] 
	private Camera m_FollowCamera;

	private Camera m_ActiveCamera = null;

	//撮影カメラの位置待避.
	private Transform		m_BufPosition;

    #endregion

	//====================================================================================================
	/*!
	 *  @brief      MonoBehaviour Start()
	 *  @attention  none
	 *  @retval     void	none
	*/
	//==================================================================================================== 
	private void Start () {
		// The capture cameras stay off until the coroutine switches them on briefly.
		m_StageCamera.enabled = false;
		m_FrameCamera.enabled = false;
		m_GachaResultCamera.enabled = false;

		m_GachaBG.SetActive(false);
	}
	
	//====================================================================================================
	/*!
	 *  @brief      Update()
	 *  @attention  none
	 *  @retval     void	none
	*/
	//==================================================================================================== 
    private void Update()
    {

    }
	
	/// <summary>
	/// Moves this object to a camera's pose and stores that transform for the coroutine. Called
	/// with no argument, it uses the follow camera, copies its field of view and viewport rect to
	/// the stage camera, and makes the stage camera active.
	/// </summary>
	public void CopyCameraPosition ( Transform camera = null )
	{
		if ( camera == null )
		{
			camera = m_FollowCamera.transform;

			m_ActiveCamera = m_StageCamera;

			m_StageCamera.fieldOfView = m_FollowCamera.fieldOfView;
			m_StageCamera.rect = m_FollowCamera.rect;
		}
		
		if ( m_BufPosition != camera )
		{
			m_BufPosition = camera;
		}
		
		transform.position = camera.position;
		transform.rotation = camera.rotation;
		transform.localScale = camera.localScale;
	}

	//====================================================================================================
	/*!
	 *  @param      status		状態.
	 *  @retval     void
	*/
	//==================================================================================================== 
	private string 				m_Text;
	private StartSocialConnecter			m_Callback = null;
	/// <summary>
	/// Text and callback go into fields because the coroutine reads them several frames later.
	/// </summary>
	public void ShareScreenShot ( GameManager.GameStatus status, string text, StartSocialConnecter callback = null )
	{
		m_Text = text;

		if ( status == GameManager.GameStatus.GachaResult )
		{
			m_ActiveCamera = m_GachaResultCamera;

			m_GachaBG.SetActive(true);
		}
		else
		{
			m_ActiveCamera = m_StageCamera;

			m_GachaBG.SetActive(false);
		}

		m_Callback = callback;

		// The coroutine is started by name, so renaming _ShareScreenShot means changing this
		// string too.
		StartCoroutine("_ShareScreenShot");
	}

	//遊戯者パラメータ.
	private PlayerParam		m_BufParam;
	public void SetPlayerParam( PlayerParam param )
	{
		m_BufParam = param;
	}

	private IEnumerator _ShareScreenShot () {

		// Both temporary textures are released near the end even when sharing throws, since that
		// exception is caught and only logged.
		m_FrameTexture = RenderTexture.GetTemporary(512, 512, 24, RenderTextureFormat.ARGB32);
		m_FrameCamera.targetTexture = m_FrameTexture;
		m_FrameTexture.name = "ScreenShotFrame";

		m_CaptureTexture = RenderTexture.GetTemporary(512, 512, 24, RenderTextureFormat.ARGB32);
		m_ActiveCamera.targetTexture = m_CaptureTexture;
		m_CaptureTexture.name = "ScreenShotCapture";

		if ( m_CaptureMesh.materials.Length > 0 )
		{
			Material mat = m_CaptureMesh.materials[0];
			mat.SetTexture("_MainTex", m_CaptureTexture);
		}

		yield return null;
		

		//ラベル設定.
		if (m_ActiveCamera == m_GachaResultCamera && m_BufParam != null)
		{
			///遊戯者名前　Lvに再設定.
			m_ScoreLabel.text = LocalizedManager.Instance.GetLocalizedValue(m_BufParam.Name, "Gorio");

			m_HighScoreLabel.text = LocalizedManager.Instance.GetLocalizedValue(m_BufParam.Name, "Gorio");
			m_HighScoreLabel.text = LocalizedManager.Instance.GetLocalizedValue("Text_Level", "Lv");
			// At or above PlayerParam.sMaxLevel, the max-level text replaces the number.
			if ( m_BufParam.Level >= PlayerParam.sMaxLevel )
			{
				m_HighScoreLabel.text += string.Empty + LocalizedManager.Instance.GetLocalizedValue("Text_MaxLevel", "Max");
			}
			else
			{
				m_HighScoreLabel.text += string.Empty + m_BufParam.Level;
			}
		}
		else
		{
			//距離単位.
			string		unit = LocalizedManager.Instance.GetLocalizedValue("Text_Meter", "m");

			m_ScoreLabel.text = LocalizedManager.Instance.GetLocalizedValue("Text_Record", "Record");
			// Four-digit zero padding: 57 shows as 0057, while 12345 keeps all five digits. The
			// height record below is cast to int first, which drops its fraction.
			m_ScoreLabel.text += " " + GameManager.Instance.PlayScore.ToString("0000");
			m_ScoreLabel.text += unit;

			m_HighScoreLabel.text = LocalizedManager.Instance.GetLocalizedValue("Text_HighRecord", "TopRecord");
			m_HighScoreLabel.text += " " + ( (int)StatusManager.Instance.HeightRecord ).ToString("0000");
			m_HighScoreLabel.text += unit;
		}

		// Kept in a local because CopyCameraPosition, given a null stored pose, switches
		// m_ActiveCamera to the stage camera; the camera enabled here is the one disabled later.
		// The capture camera and the frame camera each render for about 0.2 seconds, one after the
		// other.
		Camera captureCamera = m_ActiveCamera;
		captureCamera.enabled = true;

		yield return new WaitForSeconds( 0.2f );

		CopyCameraPosition( m_BufPosition );
		
		yield return null;

		captureCamera.enabled = false;

		yield return null;

		m_FrameCamera.enabled = true;

		yield return new WaitForSeconds( 0.2f );

		m_FrameCamera.enabled = false;

		yield return null;
		
		// Attach a texture that will be updated by the camera
		RenderTexture.active = m_FrameTexture;
		
		// ReadPixels copies from RenderTexture.active, which is why the frame texture was made
		// active. Apply uploads the pixels before encoding.
		Texture2D tex2d = new Texture2D(512, 512, TextureFormat.ARGB32, false);
		tex2d.ReadPixels(new Rect(0, 0, m_FrameTexture.width, m_FrameTexture.height), 0, 0);
		tex2d.Apply();
		
		// Encode texture into PNG
		byte[] pngData = tex2d.EncodeToPNG();

		// Destroy the texture
		Destroy(tex2d);
		
		// Setup a URL to link to if the meme gets clicked
		string url = string.Empty;
		url = "https://play.google.com/store/apps/details?id=net.renrolix.goriojump";
		
		// The file name is fixed, so each shot overwrites the previous one.
		string savePath = Application.temporaryCachePath + "/screenShot.png";

	
		File.WriteAllBytes( savePath, pngData );

		yield return new WaitForEndOfFrame();

		try{
			if ( System.IO.File.Exists( savePath ) )
			{
			}

			SocialConnector.Share( m_Text, url, savePath );
		}
		catch ( System.Exception e )
		{
			System.Exception ex = e;
			Debug.Log( ex.ToString() );
		}

		RenderTexture.ReleaseTemporary( m_FrameTexture );
		m_FrameTexture = null;
		RenderTexture.ReleaseTemporary( m_CaptureTexture );
		m_CaptureTexture = null;

		// Cleared after the call, so a callback runs once per share.
		if ( m_Callback != null )
		{
			m_Callback();
			m_Callback = null;
		}

		yield return null;
	}

}
