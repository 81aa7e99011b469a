/*
 * Each frame, offsets this object from its starting local position by one sine wave per axis, then
 * points it at the world origin.
 */
using UnityEngine;

namespace DrateVik.SDFToolkit.Examples {

	public class MovingLight : MonoBehaviour {

		public Vector3 amplitudes, frequencies, offsets;

		Vector3 startPosition;

		void Start () {
			startPosition = transform.localPosition;
		}

		void Update () {
			// Frequencies are cycles per second and offsets are fractions of a cycle: frequency
			// 0.5 with offset 0.25 starts at full amplitude, since sin(0.25 × 2π) is 1.
			float t = Time.time;
			Vector3 d;
			d.x = amplitudes.x * Mathf.Sin((t * frequencies.x + offsets.x) * 2f * Mathf.PI);
			d.y = amplitudes.y * Mathf.Sin((t * frequencies.y + offsets.y) * 2f * Mathf.PI);
			d.z = amplitudes.z * Mathf.Sin((t * frequencies.z + offsets.z) * 2f * Mathf.PI);
			transform.localPosition = startPosition + d;
			transform.LookAt(Vector3.zero);
		}
	}
}
