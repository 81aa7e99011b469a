/*
 * Each frame, aims this object at the world point under the mouse, placed on the main camera's
 * near plane.
 */
using UnityEngine;

namespace DrateVik.SDFToolkit.Examples {

	public class CursorSpotlight : MonoBehaviour {

		void Update () {
			Vector3 p = Input.mousePosition;
			p.z = Camera.main.nearClipPlane;
			p = Camera.main.ScreenToWorldPoint(p);
			transform.LookAt(p);
		}
	}
}
