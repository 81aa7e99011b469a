/*
 * Extension helpers treat an ActionFlag value as a bit set, switching and testing flags in place
 * through ref receivers; Line pairs two points with a separately stored direction for 2D raycasts.
 */
using System;
using UnityEngine;


public static class PlayerActionExtension {
	public static void SetOnly(this ref ActionFlag cur, ActionFlag tar){
		cur = tar;
	}
	/// <summary>
	/// True when any bit of tar is set, so Has(A | B) holds if either flag is on; Is needs an exact
	/// match.
	/// </summary>
	public static bool Has(this ActionFlag cur, ActionFlag tar){
		return (cur & tar) > 0;
	}
	public static void TurnOn(this ref ActionFlag cur, ActionFlag tar){
		cur |= tar;
	}
	public static void TurnOff(this ref ActionFlag cur, ActionFlag tar){
		cur &= ~tar;
	}
	public static void Toggle(this ref ActionFlag cur, ActionFlag tar){
		cur ^= tar;
	}
	public static void Clear(this ref ActionFlag cur){
		cur = ActionFlag.None;
	}
	public static bool Is(this ActionFlag cur, ActionFlag tar){
		return cur == tar;
	}
	public static bool IsBusy(this ActionFlag cur){
		return cur > ActionFlag.None;
	}
}

[Serializable]
public struct Line {
	public Vector2 start;
	public Vector2 end;
	public Vector2 dir;
	public Line(Vector2 start, Vector2 end, Vector2 dir){
		this.start = start;
		this.end = end;
		this.dir = dir;
	}
	public float GetLength(){
		return (start - end).magnitude;
	}
	/// <summary>
	/// Casts from start along dir for the start-to-end distance; dir is not derived from the two
	/// points.
	/// </summary>
	public RaycastHit2D GetRaycast(LayerMask hitLayer){
		return Physics2D.Raycast(start, dir, GetLength(), hitLayer);
	}
	public RaycastHit2D[] GetRaycasts(LayerMask hitLayer){
		return Physics2D.RaycastAll(start, dir, GetLength(), hitLayer);
	}
}
