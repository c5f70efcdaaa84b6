// Stand-in for NGUI's scrolling pieces (Tasharen NGUI, shipped as source in the Unity project):
// UIScrollView, UICenterOnChild and UIWrapContent. No dragging or spring animation: centring
// moves the panel at once (position and clipOffset, as NGUI's SpringPanel ends up), and the
// wrap content places its children by name.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scroll view on a clipped UIPanel. ResetPosition puts the panel back where it was at Awake.
/// </summary>
public class UIScrollView : MonoBehaviour
{
	public enum Movement
	{
		Horizontal,
		Vertical,
		Unrestricted,
		Custom,
	}

	public Movement movement = Movement.Horizontal;
	public Vector2 customMovement = new Vector2(1f, 0f);

	UIPanel mPanel;
	bool mStartKnown;
	Vector3 mStartPosition;
	Vector2 mStartClipOffset;

	public UIPanel panel
	{
		get
		{
			if (mPanel == null)
			{
				mPanel = GetComponent<UIPanel>();
				RememberStart();
			}
			return mPanel;
		}
	}

	public bool canMoveHorizontally
	{
		get
		{
			return movement == Movement.Horizontal || movement == Movement.Unrestricted
				|| (movement == Movement.Custom && customMovement.x != 0f);
		}
	}

	public bool canMoveVertically
	{
		get
		{
			return movement == Movement.Vertical || movement == Movement.Unrestricted
				|| (movement == Movement.Custom && customMovement.y != 0f);
		}
	}

	void RememberStart ()
	{
		if (mStartKnown || mPanel == null) return;
		mStartKnown = true;
		mStartPosition = transform.localPosition;
		mStartClipOffset = mPanel.clipOffset;
	}

	protected virtual void Awake ()
	{
		_ = panel;
	}

	public void ResetPosition ()
	{
		if (panel == null) return;
		transform.localPosition = mStartPosition;
		mPanel.clipOffset = mStartClipOffset;
	}
}

/// <summary>
/// Centres one child of this object in the parent scroll view's panel.
/// </summary>
public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnCenterCallback (GameObject centeredObject);
	public delegate void OnFinished ();

	[System.NonSerialized] public OnCenterCallback onCenter;
	[System.NonSerialized] public OnFinished onFinished;

	GameObject mCenteredObject;

	/// <summary>The child last centred.</summary>
	public GameObject centeredObject { get { return mCenteredObject; } }

	UIScrollView FindScrollView ()
	{
		for (Transform t = transform; t != null; t = t.parent)
		{
			UIScrollView sv = t.GetComponent<UIScrollView>();
			if (sv != null) return sv;
		}
		return null;
	}


	/// <summary>
	/// Moves the scroll view so that target sits at the panel's centre (along the axes it can
	/// move), shifting clipOffset by the same amount, then calls onCenter and onFinished.
	/// </summary>
	public void CenterOn (Transform target)
	{
		if (target == null) return;
		mCenteredObject = target.gameObject;

		UIScrollView sv = FindScrollView();
		UIPanel panel = (sv != null) ? sv.panel : null;
		if (panel != null)
		{
			Vector3[] corners = panel.worldCorners;
			Vector3 panelCenter = (corners[2] + corners[0]) * 0.5f;
			Transform panelTrans = panel.cachedTransform;
			Vector3 offset = panelTrans.InverseTransformPoint(target.position) - panelTrans.InverseTransformPoint(panelCenter);
			if (!sv.canMoveHorizontally) offset.x = 0f;
			if (!sv.canMoveVertically) offset.y = 0f;
			offset.z = 0f;

			Vector3 before = panelTrans.localPosition;
			Vector3 after = before - offset;
			panelTrans.localPosition = after;
			Vector2 clip = panel.clipOffset;
			clip.x -= after.x - before.x;
			clip.y -= after.y - before.y;
			panel.clipOffset = clip;
		}

		if (onCenter != null) onCenter(mCenteredObject);
		if (onFinished != null) onFinished();
	}
}

/// <summary>
/// Lays its children out in a row (or column, for a vertical scroll view) itemSize apart, and
/// wraps the ones that fall more than half the row away from the panel's centre to the other end.
/// </summary>
public class UIWrapContent : MonoBehaviour
{
	public int itemSize = 100;

	List<Transform> mChildren = new List<Transform>();

	UIPanel FindPanel ()
	{
		for (Transform t = transform; t != null; t = t.parent)
		{
			UIPanel p = t.GetComponent<UIPanel>();
			if (p != null) return p;
		}
		return null;
	}

	bool horizontal
	{
		get
		{
			UIPanel p = FindPanel();
			UIScrollView sv = (p != null) ? p.GetComponent<UIScrollView>() : null;
			return sv == null || sv.movement != UIScrollView.Movement.Vertical;
		}
	}

	/// <summary>Orders the children by name and places them itemSize apart from the origin.</summary>
	public void SortAlphabetically ()
	{
		mChildren.Clear();
		for (int i = 0; i < transform.childCount; ++i) mChildren.Add(transform.GetChild(i));
		mChildren.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		bool horiz = horizontal;
		for (int i = 0; i < mChildren.Count; ++i)
		{
			mChildren[i].localPosition = horiz ? new Vector3(i * itemSize, 0f, 0f) : new Vector3(0f, -i * itemSize, 0f);
		}
	}

	/// <summary>Moves children beyond half the content's length from the panel centre to the other end.</summary>
	public void WrapContent ()
	{
		if (mChildren.Count == 0)
			for (int i = 0; i < transform.childCount; ++i) mChildren.Add(transform.GetChild(i));
		UIPanel panel = FindPanel();
		if (panel == null || mChildren.Count == 0) return;

		float extents = itemSize * mChildren.Count * 0.5f;
		Vector3[] corners = panel.worldCorners;
		Vector3 c0 = transform.InverseTransformPoint(corners[0]);
		Vector3 c2 = transform.InverseTransformPoint(corners[2]);
		Vector3 center = (c0 + c2) * 0.5f;
		bool horiz = horizontal;

		foreach (Transform t in mChildren)
		{
			if (t == null) continue;
			Vector3 pos = t.localPosition;
			float distance = horiz ? pos.x - center.x : pos.y - center.y;
			if (distance < -extents)
			{
				if (horiz) pos.x += extents * 2f; else pos.y += extents * 2f;
				t.localPosition = pos;
			}
			else if (distance > extents)
			{
				if (horiz) pos.x -= extents * 2f; else pos.y -= extents * 2f;
				t.localPosition = pos;
			}
		}
	}
}
