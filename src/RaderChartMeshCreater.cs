/*
 * Builds a radar-chart mesh on a MeshFilter that it adds in Start. The RaderChartBase type draws
 * the full-size outline, and the other type draws each axis scaled by its value over MaxValue.
 * Values passed before Start are buffered and applied when the mesh is created, and later calls
 * rebuild the mesh in place.
 */
using UnityEngine;

public class RaderChartMeshCreater : MonoBehaviour
{
	/// <summary>
	/// 分割数
	/// </summary>
	[SerializeField]
	private int	m_VerticesNum = 4;
	[SerializeField]
	private Type m_Type;

	private float[] m_fBufValues;
	private float m_MaxValue;
	private Mesh m_Mesh;

	public float MaxValue
	{
		get {
			return m_MaxValue;
		}
		set {
			m_MaxValue = value;
		}
	}
	public enum Type
	{
		RaderChartBase, 
		RaderChartGragh, 
	}

	void Start ()
	{
		MeshFilter filter = gameObject.AddComponent<MeshFilter>();
		
		if (filter == null) {
			return;
		}

		m_Mesh = _CreateRaderChartBase();

		if (m_Mesh != null) {
			filter.mesh = m_Mesh;
			if( m_Type == Type.RaderChartBase){
				_UpdateMesh (m_Mesh);
			} else {
			}
		}
	}

	void Update ()
	{

	}

	public void UpdateMesh ()
	{
		if (m_Mesh != null) {
			_UpdateMesh (m_Mesh);
		}
	}

	public void UpdateMesh (float[] values)
	{
		// Arrays whose length differs from the axis count are ignored.
		if (values != null && values.Length == m_VerticesNum) {
			if( m_Mesh != null){
				_UpdateMesh( m_Mesh, values);
			} else {
				// Only the latest values are kept until Start creates the mesh.
				m_fBufValues = values;
			}
		}
	}

	private Mesh _CreateRaderChartBase ()
	{
		Mesh mesh = new Mesh ();
		mesh.name = "RaderChartBase";

		if (m_fBufValues != null) {
			_UpdateMesh( mesh, m_fBufValues);
			m_fBufValues = null;
		}

		return mesh;
	}

	private void _UpdateMesh (Mesh mesh, float[] values = null )
	{
		float space = 0.01f;
		// Vertex 0 is the center, and each axis tip gets two vertices offset by 0.01 on either
		// side, perpendicular to the axis, for 2N+1 vertices in all.
		Vector3[] ver = new Vector3[m_VerticesNum * 2 + 1];
		int[] tri = new int[3 * m_VerticesNum * 2];
		// Integer division; 4 axes give 90 degrees each, and the first axis points straight up.
		float angle = 360 / m_VerticesNum;

		ver [0] = new Vector3 (0, 0, 0);

		for (int i = 0; i < m_VerticesNum; i++) {

			Vector2 vec;

			vec = new Vector2 ();

			vec.x = Mathf.Cos ((angle * i + 90) * Mathf.Deg2Rad);
			vec.y = Mathf.Sin ((angle * i + 90) * Mathf.Deg2Rad);
			if (values != null) {
				float value = values [i] / m_MaxValue;
				// Values are a fraction of MaxValue, with a floor of 0.01 so a zero value keeps a
				// small visible point.
				if (value < space) {
					value = space;
				}
				vec.x *= value;
				vec.y *= value;
			} else {
				// The outline sits slightly outside a full-value chart at radius 1.01.
				vec.x *= 1.01f;
				vec.y *= 1.01f;
			}

			ver [i * 2 + 1] = new Vector3 (Mathf.Cos (angle * i * Mathf.Deg2Rad) * space + vec.x, Mathf.Sin (angle * i * Mathf.Deg2Rad) * space + vec.y, 0);
			ver [i * 2 + 2] = new Vector3 (Mathf.Cos ((angle * i + 180) * Mathf.Deg2Rad) * space + vec.x, Mathf.Sin ((angle * i + 180) * Mathf.Deg2Rad) * space + vec.y, 0);
		}

		for (int i = 0; i < m_VerticesNum * 2; i++) {
			tri [i * 3] = 0;
			tri [i * 3 + 1] = (i % ((m_VerticesNum * 2))) + 1;
			// Forms a fan of 2N triangles around the center, and the modulo wraps the last one
			// back to vertex 1; with 4 axes the last triangle is (0, 8, 1).
			tri [i * 3 + 2] = (i + 1) % ((m_VerticesNum * 2)) + 1;
		}
		
		Vector2[] uv = new Vector2[m_VerticesNum * 2 + 1];

		uv [0] = new Vector2 (1f / 2f, 1f / 2f);

		for (int i = 0; i < m_VerticesNum; i++) {
			// Maps positions from -1 to 1 into UV space from 0 to 1, so the center samples the
			// middle of the texture.
			uv [i * 2 + 1] = new Vector2 (1f / 2f * ver [i * 2 + 1].x + 1f / 2f, 1f / 2f * ver [i * 2 + 1].y + 1f / 2f);
			uv [i * 2 + 2] = new Vector2 (1f / 2f * ver [i * 2 + 2].x + 1f / 2f, 1f / 2f * ver [i * 2 + 2].y + 1f / 2f);
		}

		mesh.vertices = ver;
		mesh.triangles = tri;
		mesh.uv = uv;
		mesh.RecalculateNormals();
		mesh.RecalculateBounds();
	}
}
