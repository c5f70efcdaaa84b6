/*
 * Opens the store example window when the scene starts.
 */
using UnityEngine;
using Soomla.Store.Example;

namespace Soomla.Store.Example
{
	public class Example: MonoBehaviour
	{
		void Start ()
		{
			ExampleWindow.OpenWindow();
		}
	}
}
