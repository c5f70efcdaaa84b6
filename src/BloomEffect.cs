/*
 * Renders a base camera into an off-screen texture and shows it on this object's renderer, seen by
 * this object's own camera, with a blurred copy as main texture and a bloom texture as "_Bloom".
 * OnEnable wires up this camera, the renderer and a material built from the shader. Update keeps
 * the scene texture at screen size and points the base camera at it. OnPreRender then runs
 * BlurProc and BloomProc, which both write parameters onto one shared material and ping-pong
 * between pairs of temporary textures. OnDisable hands the base camera back to the screen and
 * releases every temporary texture.
 */
using UnityEngine;

[ExecuteInEditMode]
public class BloomEffect : MonoBehaviour
{
	/// <summary>
	/// Chooses the shader pass pair for the blur loops: Standard uses passes 2 and 3, Sgx uses 4
	/// and 5.
	/// </summary>
	public enum BlurType
	{
		Standard = 0,
		Sgx = 1,
	}

	/// <summary>
	/// Sets the bloom downsample: Low renders bloom at a quarter of the scene size with half the
	/// blur spread, High at half size with full spread.
	/// </summary>
	public enum Resolution
	{
		Low = 0,
		High = 1,
	}

	/// <summary>
	/// Camera whose output is redirected into m_RenderTexture; without it OnEnable and Update do
	/// nothing.
	/// </summary>
	[SerializeField]
	Camera m_BaseCamera;
	[SerializeField]
	Shader m_BloomEffectShader;

	[Header("BloomEffect")]
	[Range(0.0f, 1.5f)]
	[SerializeField]
	float m_BloomThreshold = 0.25f;
	[Range(0.0f, 2.5f)]
	[SerializeField]
	float m_BloomIntensity = 0.75f;
	[Range(0.25f, 5.5f)]
	[SerializeField]
	float m_BloomBlurSize = 1.0f;
	[Range(1, 4)]
	[SerializeField]
	int m_BloomBlurIterations = 1;
	[SerializeField]
	BlurType m_BloomBlurType;
	
	[Header("BlurEffect")]
	[Range(0f, 2f)]
	[SerializeField]
	int m_BlurDownsample = 1;
	public int BlurDownsample { get { return m_BlurDownsample; } set { m_BlurDownsample = value; }}
	[Range(0, 50.0f)]
	[SerializeField]
	float m_BlurSize = 1.0f;
	public float BlurSize { get { return m_BlurSize; } set { m_BlurSize = value; }}
	[Range(0, 4)]
	[SerializeField]
	int m_BlurIterations = 1;
	public int BlurIterations { get { return m_BlurIterations; } set { m_BlurIterations = value; }}
	[SerializeField]
	BlurType m_BlurType;

	Resolution m_Resolution;
	Renderer m_Renderer;
	/// <summary>
	/// Full-screen scene texture the base camera renders into; Update reallocates it whenever the
	/// screen size changes.
	/// </summary>
	RenderTexture m_RenderTexture;
	/// <summary>
	/// Same-sized texture whose color receives bloom pass 1 while the scene's depth buffer is
	/// bound.
	/// </summary>
	RenderTexture m_StencilRenderTexture;
	Material m_Material;
	Camera m_Camera;
	
	/// <summary>
	/// Ping-pong pairs for the two blur chains; OnEnable nulls them so the first BlurProc and
	/// BloomProc calls allocate at the current size.
	/// </summary>
	RenderTexture[] m_BloomTempRT = new RenderTexture[2];
	RenderTexture[] m_BlurTempRT = new RenderTexture[2];
	/// <summary>
	/// Recomputed from m_Resolution at the start of every BloomProc, so these initial values are
	/// only defaults.
	/// </summary>
	int m_BloomDivider = 4;
	float m_BloomWidthMod = 0.5f;

	void Start ()
	{
	}

	void OnEnable ()
	{
		if (m_BaseCamera == null)
		{
			return;
		}
		if (m_Camera == null)
		{
			m_Camera = GetComponent<Camera>();
			if (m_Camera == null)
			{
				return;
			}
			// A slightly higher depth makes this camera draw after the base camera, so the
			// composed image lands on top.
			m_Camera.depth = m_BaseCamera.depth + 0.01f;
		}
		if (m_Renderer == null)
		{
			m_Renderer = GetComponent<Renderer>();
			if (m_Renderer == null)
			{
				return;
			}
		}
		// The material is created once and kept across disable and enable; with no shader it stays
		// null and OnPreRender returns early.
		if (m_BloomEffectShader != null && m_Material == null)
		{
			m_Material = new Material(m_BloomEffectShader);
		}
		// In play mode .material gives this renderer its own instance; outside play mode
		// sharedMaterial is used, since .material would create material copies there.
		if (Application.isPlaying)
		{
			m_Renderer.material = m_Material;
		}
		else
		{
			m_Renderer.sharedMaterial = m_Material;
		}

		// Forces both temp pairs to be reallocated on the next OnPreRender.
		m_BloomTempRT = null;
		m_BlurTempRT = null;
	}

	void OnDisable ()
	{
		if (m_BaseCamera != null)
		{
			// Lets the base camera draw to the screen again.
			m_BaseCamera.targetTexture = null;
		}
		if (m_RenderTexture != null)
		{
			RenderTexture.ReleaseTemporary(m_RenderTexture);
			m_RenderTexture = null;
		}
		if (m_StencilRenderTexture != null)
		{
			RenderTexture.ReleaseTemporary(m_StencilRenderTexture);
			m_StencilRenderTexture = null;
		}

		if (m_BlurTempRT != null)
		{
			for (int i = 0; i < m_BlurTempRT.Length; i++)
			{
				if (m_BlurTempRT[i] != null)
				{
					RenderTexture.ReleaseTemporary(m_BlurTempRT[i]);
				}
				m_BlurTempRT[i] = null;
			}
		}
		if (m_BloomTempRT != null)
		{
			for (int i = 0; i < m_BloomTempRT.Length; i++)
			{
				if (m_BloomTempRT[i] != null)
				{
					RenderTexture.ReleaseTemporary(m_BloomTempRT[i]);
				}
				m_BloomTempRT[i] = null;
			}
		}
		if (m_Renderer != null)
		{
			if (Application.isPlaying)
			{
				m_Renderer.material = null;
			}
			else
			{
				m_Renderer.sharedMaterial = null;
			}
		}

		m_BloomTempRT = null;
		m_BlurTempRT = null;
	}

	void Update ()
	{
		// Stretches the object horizontally to the screen aspect, e.g. 1920x1080 gives an x scale
		// of about 1.78.
		transform.localScale = new Vector3(1f * Screen.width / Screen.height, 1f, 1f);
		if (m_BaseCamera == null || m_Camera == null || m_Renderer == null)
		{
			return;
		}
		// Reallocates both full-size textures on the first run or after a resize; the 24-bit depth
		// buffer is what the bloom pass later tests against.
		if (m_RenderTexture == null || m_RenderTexture.width != Screen.width || m_RenderTexture.height != Screen.height)
		{
			if (m_RenderTexture != null)
			{
				RenderTexture.ReleaseTemporary(m_RenderTexture);
			}
			if (m_StencilRenderTexture != null)
			{
				RenderTexture.ReleaseTemporary(m_StencilRenderTexture);
			}

			m_RenderTexture = RenderTexture.GetTemporary(Screen.width, Screen.height, 24, RenderTextureFormat.ARGB32);
			m_RenderTexture.filterMode = FilterMode.Bilinear;
			// From here the base camera no longer draws to the screen, only into this texture.
			m_BaseCamera.targetTexture = m_RenderTexture;

			m_StencilRenderTexture = RenderTexture.GetTemporary(Screen.width, Screen.height, 24, RenderTextureFormat.ARGB32);
		}
	}
	
	/// <summary>
	/// Runs before this object's camera renders, rebuilding both textures every frame.
	/// </summary>
	void OnPreRender ()
	{
		if (m_BaseCamera == null)
		{
			return;
		}
		if (m_RenderTexture == null)
		{
			return;
		}
		if (m_Renderer == null)
		{
			return;
		}
		if (m_Material == null)
		{
			return;
		}

		// Restores the material if the renderer's slot was cleared, e.g. by OnDisable.
		if (Application.isPlaying)
		{
			if (m_Renderer.material == null)
			{
				m_Renderer.material = m_Material;
			}
		}
		else
		{
			if (m_Renderer.sharedMaterial == null)
			{
				m_Renderer.sharedMaterial = m_Material;
			}
		}

		// Both methods overwrite _Parameter and _Weight1 on the same material, so with BloomProc
		// second the composite draw sees the bloom threshold and intensity in _Parameter.z and .w.
		var blurTex = BlurProc();
		var bloomTex = BloomProc();
			
		if (Application.isPlaying)
		{
			m_Renderer.material.mainTexture = blurTex;
			m_Renderer.material.SetTexture("_Bloom", bloomTex);
		}
		else
		{
			m_Renderer.sharedMaterial.mainTexture = blurTex;
			m_Renderer.sharedMaterial.SetTexture("_Bloom", bloomTex);
		}
	}

	Texture BloomProc ()
	{
		// Bloom blur weights; a blur size of 1 becomes 10 here, which CalcGaussianWaight turns
		// into sigma 1.
		var gaussianFilter = CalcGaussianWaight(4, m_BloomBlurSize * 10.0f);
		
		m_BloomDivider = (m_Resolution == Resolution.Low) ? 4 : 2;
		m_BloomWidthMod = (m_Resolution == Resolution.Low) ? 0.5f : 1.0f;
		
		m_Material.SetVector("_Parameter", new Vector4(m_BloomBlurSize * m_BloomWidthMod, 0.0f, m_BloomThreshold, m_BloomIntensity));
		m_Material.SetVector("_Weight1", new Vector4(gaussianFilter[0], gaussianFilter[1], gaussianFilter[2], gaussianFilter[3]));
		
		// With Low and a 1920x1080 scene this gives 480x270.
		int rtW = m_RenderTexture.width / m_BloomDivider;
		int rtH = m_RenderTexture.height / m_BloomDivider;

		// The pair is rebuilt only when missing or when the target size changed; every old entry
		// is released before a new array replaces it.
		if (m_BloomTempRT == null || m_BloomTempRT[0] == null || m_BloomTempRT[0].width != rtW || m_BloomTempRT[0].height != rtH)
		{
			if (m_BloomTempRT != null)
			{
				for (int i = 0; i < m_BloomTempRT.Length; i++)
				{
					if (m_BloomTempRT[i] != null)
					{
						RenderTexture.ReleaseTemporary(m_BloomTempRT[i]);
					}
					m_BloomTempRT[i] = null;
				}
			}

			m_BloomTempRT = new RenderTexture[2];
			for (int i = 0; i < m_BloomTempRT.Length; i++)
			{
				m_BloomTempRT[i] = RenderTexture.GetTemporary(rtW, rtH, 24, m_RenderTexture.format);
				m_BloomTempRT[i].filterMode = FilterMode.Bilinear;
			}
		}
		
		int rtFlip = 0;
		// Clears the stencil texture, then binds its color with the scene's depth buffer, so pass
		// 1, drawn into the bound target, is tested against the depth the base camera wrote.
		Graphics.SetRenderTarget(m_StencilRenderTexture);
		GL.Clear(true, true, Color.black);
		Graphics.SetRenderTarget(m_StencilRenderTexture.colorBuffer, m_RenderTexture.depthBuffer);
		Graphics.Blit(m_RenderTexture, m_Material, 1);
		// Unbinds the mixed target before the following blits.
		RenderTexture.active = null;

		// Copies into slot 0 at the reduced size, with bilinear filtering doing the downsample.
		Graphics.Blit(m_StencilRenderTexture, m_BloomTempRT[rtFlip]);
		
		int alphaPass = (m_BloomBlurType == BlurType.Standard) ? 0 : 2;
		// Each iteration blits twice and widens the spread by 1: Low with size 1 gives 0.5, 1.5,
		// 2.5, 3.5. Two flips per iteration bring rtFlip back to 0, so the result always ends in
		// slot 0.
		for (int i = 0; i < m_BloomBlurIterations; i++)
		{
			m_Material.SetVector("_Parameter", new Vector4(m_BloomBlurSize * m_BloomWidthMod + i * 1.0f, 0.0f, m_BloomThreshold, m_BloomIntensity));
			
			int f;
			int t;

			f = rtFlip;
			t = (rtFlip + 1) % m_BloomTempRT.Length;
			Graphics.Blit (m_BloomTempRT[f], m_BloomTempRT[t], m_Material, 2 + alphaPass);
			rtFlip = t;

			f = rtFlip;
			t = (rtFlip + 1) % m_BloomTempRT.Length;
			Graphics.Blit (m_BloomTempRT[f], m_BloomTempRT[t], m_Material, 3 + alphaPass);
			rtFlip = t;
		}

		return m_BloomTempRT[rtFlip];
	}

	Texture BlurProc ()
	{
		// No iterations or a size under 0.1 skip blurring and return the scene texture itself,
		// which also keeps a near-zero sigma out of CalcGaussianWaight.
		if (m_BlurIterations == 0 || m_BlurSize < 0.1f)
		{
			return m_RenderTexture;
		}

		// Spread scale as a power of two of the downsample: 0 gives 1, 1 gives 0.5, 2 gives 0.25,
		// while the texture size below divides by downsample + 1.
		var widthMod = 1.0f / (1.0f * (1 << m_BlurDownsample));
		var gaussianFilter = CalcGaussianWaight(4, m_BlurSize * 10.0f);

		m_Material.SetVector("_Parameter", new Vector4(m_BlurSize * widthMod, 0.0f, 0.0f, 0.0f));
		m_Material.SetVector("_Weight1", new Vector4(gaussianFilter[0], gaussianFilter[1], gaussianFilter[2], gaussianFilter[3]));

		// Downsample 1 halves the scene, e.g. 1920x1080 to 960x540; 0 keeps full size.
		int rtW = m_RenderTexture.width / (m_BlurDownsample + 1);
		int rtH = m_RenderTexture.height / (m_BlurDownsample + 1);

		if (m_BlurTempRT == null || m_BlurTempRT[0] == null || m_BlurTempRT[0].width != rtW || m_BlurTempRT[0].height != rtH)
		{
			if (m_BlurTempRT != null)
			{
				for (int i = 0; i < m_BlurTempRT.Length; i++)
				{
					if (m_BlurTempRT[i] != null)
					{
						RenderTexture.ReleaseTemporary(m_BlurTempRT[i]);
					}
					m_BlurTempRT[i] = null;
				}
			}

			m_BlurTempRT = new RenderTexture[2];
			for (int i = 0; i < m_BlurTempRT.Length; i++)
			{
				m_BlurTempRT[i] = RenderTexture.GetTemporary(rtW, rtH, 24, m_RenderTexture.format);
				m_BlurTempRT[i].filterMode = FilterMode.Bilinear;
			}
		}

		int rtFlip = 0;
		// Pass 0 copies the scene into slot 0 before the blur loop.
		Graphics.Blit(m_RenderTexture, m_BlurTempRT[rtFlip], m_Material, 0);

		int alphaPass = (m_BlurType == BlurType.Standard) ? 0 : 2;
		// Same ping-pong as BloomProc: two flips per iteration, so the result ends in slot 0.
		for (int i = 0; i < m_BlurIterations; i++)
		{
			m_Material.SetVector("_Parameter", new Vector4(m_BlurSize * widthMod + i * 1.0f, 0.0f, 0.0f, 0.0f));

			int f;
			int t;

			f = rtFlip;
			t = (rtFlip + 1) % m_BlurTempRT.Length;
			Graphics.Blit(m_BlurTempRT[f], m_BlurTempRT[t], m_Material, 2 + alphaPass);
			rtFlip = t;

			f = rtFlip;
			t = (rtFlip + 1) % m_BlurTempRT.Length;
			Graphics.Blit(m_BlurTempRT[f], m_BlurTempRT[t], m_Material, 3 + alphaPass);
			rtFlip = t;
		}

		return m_BlurTempRT[rtFlip];
	}

	/// <summary>
	/// Builds w weights from sample offsets 1, 3, 5, 7 with exp(-t²/(2·sigma)), where sigma is
	/// value²/100, so the callers' size×10 makes sigma the size squared; with sigma 1 the weights
	/// come out near 0.965, 0.018 and almost zero after that.
	/// </summary>
	float[] CalcGaussianWaight(int w, float value)
	{
		var ret = new float[w];
		float total = 0.0f;
		float sigma = (value * value) / 100.0f;

		for (int x = 0; x < ret.Length; x++)
		{
			float t = 1.0f + 2.0f * x;
			float his = Mathf.Exp(-0.5f * t * t / sigma);

			ret[x] = his;
			// Weights after the first are counted twice in the total, as mirrored taps on either
			// side, so the normalized set sums to 1 that way.
			if (x > 0)
			{
				his *= 2.0f;
			}
			total += his;
		}
		for (int x = 0; x < ret.Length; x++)
		{
			ret[x] /= total;
		}
		return ret;
	}
}
