/*
 * Resizes the camera viewport each frame so it covers a fixed horizontal region of the nearest
 * ancestor UIPanel. Example: window width 1000, m_BaseWidth 200 and m_BaseX 100 give w 0.2 and x
 * 0.5, so the region's centre sits m_BaseX right of screen centre.
 */
using UnityEngine;

public class CameraAdjuster : MonoBehaviour{
	
	[SerializeField]
	private UIPanel m_Panel;
	
	[SerializeField]
	private float m_BaseX;			//画面上の領域のうち、カメラに写る座標
	
	[SerializeField]
	private float m_BaseWidth;		//画面上の領域のうち、カメラに写る幅
	
	private Camera m_Camera;
	
	private void Start(){
		
		m_Camera = GetComponent<Camera>();
		
		if(m_Panel==null){
			
			m_Panel = SearchUIPanel(transform);
			
		}
		
		// Without both the camera and a panel, the component removes itself, so Update never runs.
		if(m_Camera==null || m_Panel==null){

			Destroy(this);

			return;

		}
		
		UpdatePosition();
		
	}
	
	/**
	 * Cameraの親のGameObject階層をたどって、UIPanelが見つかったらそのコンポーネントを返す
	 */
	private UIPanel SearchUIPanel(Transform t){
		
		// The search starts at the parent, so a UIPanel on this object itself is not found.
		if(t.parent!=null){

			UIPanel uip = t.parent.GetComponent<UIPanel>();

			if(uip!=null){

				return uip;

			}

			return SearchUIPanel(t.parent);

		}
		
		return null;
		
	}
	
	private void Update(){
		
		UpdatePosition();
		
	}
	
	/**
	 * 親のUIPanelの大きさに合わせて、カメラで写す座標をウィンドウの横幅で割った比率で算出して領域Rectを設定する
	 */
	private void UpdatePosition(){
		
		if(m_Panel!=null){
			
			Vector2 window_size = m_Panel.GetWindowSize();
			
			//カメラの横幅
			float w = m_BaseWidth/window_size.x;
		
			//カメラのX位置
			float x = 0.5f + m_BaseX/window_size.x - w/2.0f;
			
			m_Camera.rect = new Rect(x, m_Camera.rect.y, w, m_Camera.rect.height);
			
		}
		
	}
	
}
