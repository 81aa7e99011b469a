/*
 * Spins this object about its own y axis at degreesPerSecond, which the write-only
 * DegreesPerSecond property can also change.
 */
using UnityEngine;

namespace DrateVik.SDFToolkit.Examples {

	public class Rotater : MonoBehaviour {

		public float degreesPerSecond = 90f;

		public float DegreesPerSecond {
			set {
				degreesPerSecond = value;
			}
		}

		void Update () {
			transform.Rotate(0f, degreesPerSecond * Time.deltaTime, 0f);
		}
	}
}
