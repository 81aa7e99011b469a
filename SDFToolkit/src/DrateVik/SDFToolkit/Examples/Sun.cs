/*
 * Sets this object's pitch from Angle while holding its yaw at 330 degrees.
 */
using UnityEngine;

namespace DrateVik.SDFToolkit.Examples {

	public class Sun : MonoBehaviour {

		public float Angle {
			set {
				transform.localRotation = Quaternion.Euler(value, 330f, 0f);
			}
		}
	}
}
