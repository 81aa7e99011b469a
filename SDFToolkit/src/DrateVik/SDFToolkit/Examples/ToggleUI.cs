/*
 * Pressing H shows or hides the first child, which Start caches, so that child must exist by then.
 */
using UnityEngine;

namespace DrateVik.SDFToolkit.Examples {

	public class ToggleUI : MonoBehaviour {

		GameObject panel;

		void Start () {
			panel = transform.GetChild(0).gameObject;
		}

		void Update () {
			if (Input.GetKeyDown(KeyCode.H)) {
				panel.SetActive(!panel.activeSelf);
			}
		}
	}
}
