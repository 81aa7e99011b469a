/*
 * Moves the camera along local z between min and max by a 0-to-1 factor, then re-aims it at
 * lookAt.
 */
using UnityEngine;

namespace DrateVik.SDFToolkit.Examples {

	public class CameraDistance : MonoBehaviour {

		public float min, max;

		public Vector3 lookAt;

		public float DistanceFactor {
			set {
				Vector3 p = transform.localPosition;
				p.z = Mathf.Lerp(min, max, value);
				transform.localPosition = p;
				transform.LookAt(lookAt);
			}
		}
	}
}
