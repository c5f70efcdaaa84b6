// Stand-in for NGUI's widgets (Tasharen NGUI, shipped as source in the Unity project):
// UIRect, UIWidget, UILabel, UISprite, UITexture, UIAtlas, UIPanel and NGUIText.Alignment.
// They keep what the game sets and reads back (text, colour, alpha, size, sprite, fill, clip
// offset) and draw nothing.
using System.Collections.Generic;
using UnityEngine;

public static class NGUIText
{
	public enum Alignment
	{
		Automatic,
		Left,
		Center,
		Right,
		Justified,
	}
}

/// <summary>Base of widgets and panels.</summary>
public abstract class UIRect : MonoBehaviour
{
	public Transform cachedTransform { get { return transform; } }
	public abstract float alpha { get; set; }
}

/// <summary>A drawable rectangle: colour, size and depth.</summary>
public class UIWidget : UIRect
{
	[SerializeField] protected Color mColor = new Color(1f, 1f, 1f, 1f);
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected int mDepth = 0;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public override float alpha
	{
		get { return mColor.a; }
		set { mColor.a = value; }
	}

	public int width
	{
		get { return mWidth; }
		set { mWidth = value; }
	}

	public int height
	{
		get { return mHeight; }
		set { mHeight = value; }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}
}

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";

	/// <summary>Never null: null is stored as an empty string.</summary>
	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}

}

/// <summary>One sprite entry of an atlas.</summary>
[System.Serializable]
public class UISpriteData
{
	public string name = "Sprite";
	public int x = 0;
	public int y = 0;
	public int width = 0;
	public int height = 0;
}

public class UIAtlas : MonoBehaviour
{
	public List<UISpriteData> spriteList = new List<UISpriteData>();

	/// <summary>The sprite entry of that name, or null.</summary>
	public UISpriteData GetSprite (string name)
	{
		if (string.IsNullOrEmpty(name)) return null;
		foreach (UISpriteData sd in spriteList)
			if (sd != null && sd.name == name) return sd;
		return null;
	}
}

public class UISprite : UIWidget
{
	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName;
	[SerializeField] float mFillAmount = 1f;

	public UIAtlas atlas
	{
		get { return mAtlas; }
		set { mAtlas = value; }
	}

	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = value; }
	}

	/// <summary>Clamped to 0..1.</summary>
	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}
}

public class UITexture : UIWidget
{
}

/// <summary>
/// Panel: alpha of everything under it, and the clip region (baseClipRegion x, y = centre,
/// z, w = size) shifted by clipOffset. Without a clip size the view is the window size.
/// </summary>
public class UIPanel : UIRect
{
	[SerializeField] float mAlpha = 1f;
	[SerializeField] Vector2 mClipOffset = Vector2.zero;

	/// <summary>Centre (x, y) and size (z, w) of the clip area in the panel's local space.</summary>
	public Vector4 baseClipRegion = new Vector4(0f, 0f, 0f, 0f);

	/// <summary>Clamped to 0..1.</summary>
	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	public Vector2 clipOffset
	{
		get { return mClipOffset; }
		set { mClipOffset = value; }
	}

	bool hasClipping { get { return baseClipRegion.z > 0f && baseClipRegion.w > 0f; } }

	/// <summary>Screen size in pixels (there is no UIRoot scaling).</summary>
	public Vector2 GetWindowSize ()
	{
		return new Vector2(Screen.width, Screen.height);
	}

	/// <summary>
	/// World positions of the view's corners: bottom-left, top-left, top-right, bottom-right.
	/// </summary>
	public Vector3[] worldCorners
	{
		get
		{
			float cx, cy, w, h;
			if (hasClipping)
			{
				cx = mClipOffset.x + baseClipRegion.x;
				cy = mClipOffset.y + baseClipRegion.y;
				w = baseClipRegion.z;
				h = baseClipRegion.w;
			}
			else
			{
				Vector2 size = GetWindowSize();
				cx = 0f; cy = 0f; w = size.x; h = size.y;
			}
			float x0 = cx - 0.5f * w, x1 = cx + 0.5f * w;
			float y0 = cy - 0.5f * h, y1 = cy + 0.5f * h;
			Transform t = transform;
			return new Vector3[]
			{
				t.TransformPoint(new Vector3(x0, y0, 0f)),
				t.TransformPoint(new Vector3(x0, y1, 0f)),
				t.TransformPoint(new Vector3(x1, y1, 0f)),
				t.TransformPoint(new Vector3(x1, y0, 0f)),
			};
		}
	}
}
