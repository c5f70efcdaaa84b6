/*
 * Declares empty enable and disable handlers, so attaching it adds no behaviour.
 */
using UnityEngine;
  
public class BananaEyesController : MonoBehaviour {

	private void OnEnable () {
		
	}

	private void OnDisable () {
	}
}
