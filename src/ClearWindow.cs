/*
 * Names its GameObject ClearWindow on start and destroys it on Close.
 */
using UnityEngine;

public class ClearWindow : MonoBehaviour
{
		void Start ()
		{
				name = "ClearWindow";
		}

		public void Close ()
		{
				Destroy (this.gameObject);
		}
}
