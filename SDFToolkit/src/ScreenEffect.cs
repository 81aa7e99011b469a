/*
 * Full-screen post effect that pulses hit and heal factors into a shader material. DoPlayerHit and
 * DoPlayerHeal restart their timers, Update turns each timer into a sine pulse, and OnRenderImage
 * blits the screen through the material with both current factors.
 */
using UnityEngine;

using static UnityEngine.Mathf;

public class ScreenEffect : MonoBehaviour
{
	public float hitTime = 0.1f;
	public float healTime = 0.25f;
	private float healPercent, hitPercent;
	private float healFactor, hitFactor;
	public bool doHeal, doHit;
	public Shader screenShader;
	private Material screenMat;

	private void Awake()
	{
		// The material is created per instance and destroyed with it in OnDestroy.
		screenMat = new Material(screenShader);
	}

	private void OnDestroy()
	{
		Destroy(screenMat);
	}

	// Update is called once per frame
	void Update()
	{
		if (doHit)
		{
			// Percent goes from 0 to 1 over hitTime, and Sin(p·π) rises to 1 and falls back to
			// about 0. With hitTime 0.1 it peaks at 0.05 s.
			hitPercent += Time.deltaTime / hitTime;
			hitPercent = Mathf.Clamp01(hitPercent);
			hitFactor = Mathf.Sin(hitPercent * PI);

			// Clamp01 makes exactly 1 reachable, so the pulse ends with its factor near zero.
			if (hitPercent == 1f)
			{
				doHit = false;
			}
		}

		if (doHeal)
		{
			healPercent += Time.deltaTime / healTime;
			healPercent = Mathf.Clamp01(healPercent);
			healFactor = Mathf.Sin(healPercent * PI);

			if (healPercent == 1f)
			{
				doHeal = false;
			}
		}
	}

	public void DoPlayerHit()
	{
		doHit = true;
		hitPercent = 0f;
		hitFactor = 0f;
	}

	public void DoPlayerHeal()
	{
		doHeal = true;
		healPercent = healFactor = 0f;
	}

	static readonly int shpropHitFactor = Shader.PropertyToID("hitFactor");
	static readonly int shpropHealFactor = Shader.PropertyToID("healFactor");
	private void OnRenderImage(RenderTexture src, RenderTexture target)
	{
		screenMat.SetFloat(shpropHitFactor, hitFactor);
		screenMat.SetFloat(shpropHealFactor, healFactor);
		Graphics.Blit(src, target, screenMat);
	}
}
