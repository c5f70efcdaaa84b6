/*
 * Base class for settings controls, giving subclasses virtual defaults and helpers that map values
 * to and from their 0-to-1 position in a min-max range.
 */
using UnityEngine;

public class SettingParts : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	}

	//--------------------
	// virtual
	//--------------------
	public virtual void UpdateFloatValue(){}
	public virtual void UpdateBoolValue(){}
	public virtual float GetFloatValue(){ return -1.0f; }
	public virtual bool GetBoolValue( bool v ){ return false; }

  //--------------------
  // peserve
  //--------------------
  protected float GetUnit(float num, float min, float max)
  {
    // With min 0 and max 10, 2.5 gives 0.25.
    float result = (num - min) /( max - min ) ;
    return result;
  }

  protected float GetValue(float unit, float min, float max)
  {
    return unit * (max - min) + min;
  }
}
