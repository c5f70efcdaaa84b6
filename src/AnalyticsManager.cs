using UnityEngine;

/// <summary>
/// Forwards screen views and events to Unity Analytics or Google Analytics depending on m_Type;
/// None sends nothing.
/// </summary>
public class AnalyticsManager : MonoBehaviour{

	private static AnalyticsManager 			s_AnalyticsManager;

	[SerializeField] private UnityAnalyticsHelper 	m_UnityAnalytics;
	[SerializeField] private GoogleAnalyticsHelper	m_GoogleAnalytics;
	[SerializeField] private AnalyticsType			m_Type;

	public enum AnalyticsType{
		None,
		Unity,
		Google,
	}
	
	/// <summary>
	/// Initializes a new instance of the <see cref="AnalyticsManager"/> class.
	/// </summary>
	public AnalyticsManager(){
		s_AnalyticsManager = this;
	}
	/// <summary>
	/// Gets the instance.
	/// </summary>
	/// <value>The instance.</value>
	public static AnalyticsManager Instance{
		get{ 
			return s_AnalyticsManager;
		}
	}
	public bool CanSingleTon{
		set{
			if (value) {
				// Only sets the instance when none is set; an existing instance is kept.
				if(s_AnalyticsManager == null){
					s_AnalyticsManager = this;
				}
			}else{
				s_AnalyticsManager = null;
			}
		}
	}
	public UnityAnalyticsHelper UnityAnalytics{
		get{
			return m_UnityAnalytics;
		}
	}
	public GoogleAnalyticsHelper GoogleAnalytics{
		get{
			return m_GoogleAnalytics;
		}
	}
	public AnalyticsType Type{
		set{
			m_Type = value;
		}
		get{
			return m_Type;
		}
	}
	
	/// <summary>
	/// Awake this instance.
	/// </summary>
	private void Awake(){
		
		// The helper for the chosen type must be assigned in the Inspector, or this throws.
		if (m_Type == AnalyticsType.Unity) {
			m_UnityAnalytics.Init ();
		} else if(m_Type == AnalyticsType.Google){
			m_GoogleAnalytics.Init ();
		}
	}
	
	/// <summary>
	/// Raises the enable event.
	/// </summary>
	private void OnEnable(){
		
		if (m_Type == AnalyticsType.Unity) {
			m_UnityAnalytics.StartSession ();
		} else if (m_Type == AnalyticsType.Google) {
			m_GoogleAnalytics.StartSession ();
		}
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	private void Update(){
	}
	
	/// <summary>
	/// Raises the disable event.
	/// </summary>
	private void OnDisable(){
		
		if (m_Type == AnalyticsType.Unity) {
			m_UnityAnalytics.StopSession (); 
		} else if (m_Type == AnalyticsType.Google) {
			m_GoogleAnalytics.StopSession (); 
		}
	}
	

	/// <summary>
	/// Sends the screen.
	/// </summary>
	/// <param name="title">Title.</param>
	public void SendScreen(string title){

		if (m_Type == AnalyticsType.Unity) {
			// Unity Analytics gets screens as an "ActiveScene" event with the title under "name".
			m_UnityAnalytics.SendCustomEventWithString("ActiveScene", "name", title);
		} else if (m_Type == AnalyticsType.Google) {
			m_GoogleAnalytics.SendScreen(title);
		}
	}
	public void SendEvent(string category, string title, string label, int value){
		
		if(m_Type == AnalyticsType.Unity){

			// Unity Analytics has no category, so it is dropped and title becomes the event name.
			m_UnityAnalytics.SendCustomEventWithInt(title, label, value);
		}else if(m_Type == AnalyticsType.Google){
			m_GoogleAnalytics.SendEventWithInt(category, title, label, value);
		}
	}
	public void SendEventWithBool(string category, string title, string label, bool value){
		
		if(m_Type == AnalyticsType.Unity){
			m_UnityAnalytics.SendCustomEventWithBool(title, label, value);
		}else if(m_Type == AnalyticsType.Google){
			// Google receives booleans as 1 or 0.
			m_GoogleAnalytics.SendEventWithInt(category, title, label, (value == true) ? 1 : 0);
		}
	}
}
