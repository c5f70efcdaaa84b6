/*
 * Places the object's local X at a fraction of half the panel width, and the base class reapplies
 * it on every frame.
 */
using UnityEngine;

public class ScreenPositionAdjuster : ScreenAdjuster
{
	/// <summary>
	/// X座標の位置
	/// </summary>
	[SerializeField]
	private float m_Position;
	/// <summary>
	/// パネルの表示幅に合わせてX座標を更新する
	/// </summary>
	protected override void UpdateLayout()
	{
		if (m_Panel != null) {

			Vector2 size = m_Panel.GetWindowSize();

			float halfSizeX = size.x/2f;

			// With a panel 960 wide and m_Position 0.5, X becomes 240.
			float position = halfSizeX * m_Position;

			// Writes the position only when it has changed.
			if( position != transform.localPosition.x){

				transform.localPosition = new Vector3( position, transform.localPosition.y, transform.localPosition.z);
			}
		}
	}
}
