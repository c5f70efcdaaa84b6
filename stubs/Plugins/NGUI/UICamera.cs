// Stand-in for NGUI's UICamera (Tasharen NGUI, shipped as source in the Unity project): the
// current touch and the event messages (OnPress, OnClick) it sends to the object under the
// finger. There is no raycasting: the host names the object and the screen position.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	/// <summary>State of one finger or the mouse.</summary>
	public class MouseOrTouch
	{
		public Vector2 pos;
		public Vector2 lastPos;
		public Vector2 delta;
		public GameObject pressed;
		public GameObject current;
	}

	/// <summary>The touch being processed; the host may set it directly.</summary>
	public static MouseOrTouch currentTouch;

	/// <summary>Screen position of the last touch event.</summary>
	public static Vector2 lastTouchPosition = Vector2.zero;

	/// <summary>
	/// Sends the message to the object (GameObject.SendMessage, no receiver required) if it is active.
	/// </summary>
	public static void Notify (GameObject go, string funcName, object obj)
	{
		if (go == null || !go.activeInHierarchy) return;
		go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// True if a touch can reach the object: it is active and its collider, if any, is enabled.
	/// </summary>
	public static bool IsTouchable (GameObject go)
	{
		if (go == null || !go.activeInHierarchy) return false;
		Collider col = go.GetComponent<Collider>();
		return col == null || col.enabled;
	}

	/// <summary>Finger down on go at screen position pos: sets currentTouch and sends OnPress(true).</summary>
	public static bool Press (GameObject go, Vector2 pos)
	{
		if (!IsTouchable(go)) return false;
		MouseOrTouch touch = new MouseOrTouch();
		touch.pos = pos;
		touch.lastPos = pos;
		touch.pressed = go;
		touch.current = go;
		currentTouch = touch;
		lastTouchPosition = pos;
		Notify(go, "OnPress", true);
		return true;
	}

	/// <summary>
	/// Finger up at pos: sends OnPress(false) to the pressed object, then OnClick if the
	/// finger is still on it and click is true.
	/// </summary>
	public static void Release (Vector2 pos, bool click)
	{
		MouseOrTouch touch = currentTouch;
		if (touch == null) return;
		touch.lastPos = touch.pos;
		touch.delta = pos - touch.pos;
		touch.pos = pos;
		lastTouchPosition = pos;
		GameObject go = touch.pressed;
		Notify(go, "OnPress", false);
		if (click && go != null && touch.current == go && IsTouchable(go)) Notify(go, "OnClick", null);
		touch.pressed = null;
	}

	/// <summary>A tap on go at pos: Press, then Release with a click. False if go cannot be touched.</summary>
	public static bool Click (GameObject go, Vector2 pos)
	{
		if (!Press(go, pos)) return false;
		Release(pos, true);
		return true;
	}

	/// <summary>A tap on go at the centre of the screen.</summary>
	public static bool Click (GameObject go)
	{
		return Click(go, new Vector2(Screen.width * 0.5f, Screen.height * 0.5f));
	}
}
