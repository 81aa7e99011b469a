/*
 * Copies the shader keywords of a linked source material onto whatever base material is passed to
 * GetModifiedMaterial. The keyword array is read from the source once and cached, and assigning a
 * different SourceMaterial clears that cache so the next call reads the new one.
 */
using UnityEngine;
using System;

namespace DrateVik.SDFToolkit {

	[ExecuteInEditMode]
	[System.Obsolete("UIMaterialLink is no longer needed to make keyword materials work at run time. It will be removed in a future release.")]
	public class UIMaterialLink : MonoBehaviour {

		[SerializeField]
		Material sourceMaterial;

		/// <summary>
		/// Not serialized, so the cache starts empty after loading and is filled on the first
		/// GetModifiedMaterial call.
		/// </summary>
		[NonSerialized]
		string[] shaderKeywords;

		public Material SourceMaterial {
			get {
				return sourceMaterial;
			}
			set {
				// Assigning the same material again keeps the cached keywords.
				if (value != sourceMaterial) {
					sourceMaterial = value;
					shaderKeywords = null;
				}
			}
		}

		public Material GetModifiedMaterial(Material baseMaterial) {
			if (shaderKeywords == null) {
				// Without a source the cache stays empty, so the warning repeats on each call.
				if (sourceMaterial == null) {
					Debug.LogWarning("UIMaterialLink needs a material reference!", this);
				}
				else {
					shaderKeywords = sourceMaterial.shaderKeywords;
				}
			}
			baseMaterial.shaderKeywords = shaderKeywords;
			return baseMaterial;
		}
	}
}
