/*
 * Turns spot objects on from a count: 0 shows neither, 1 shows only spot1, 2 shows both.
 */
using UnityEngine;

namespace DrateVik.SDFToolkit.Examples {

	public class SpotSwitch : MonoBehaviour {

		public GameObject spot1, spot2;

		public float SpotCount {
			set {
				spot1.SetActive(value > 0f);
				spot2.SetActive(value > 1f);
			}
		}
	}
}
