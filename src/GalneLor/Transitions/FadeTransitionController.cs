/*
 * Fades a full-screen GUITexture overlay from clear to a color and back through a singleton
 * instance. PerformTransition starts a coroutine. onObscured runs once the fade-in ends and the
 * screen is covered, and onCompleted runs after the fade-out, once the overlay is disabled.
 */
using UnityEngine;
using GalneLor.Patterns;
using System.Collections;
using System;

namespace GalneLor.Transitions 
{
public class FadeTransitionController : LazySingleton<FadeTransitionController>
{
	GUITexture overlayTexture;

	/// <summary>
	/// Stays set for the coroutine's whole run. Requests arriving meanwhile are ignored along with
	/// their callbacks.
	/// </summary>
	bool isTransitioning = false;
	float transitionInTime = 0.0f;
	float transitionOutTime = 0.0f;
	Color transitionColor;
	
	public static void PerformTransition(float inTime, float outTime, Color color, Action onObscured, Action onCompleted) 
	{
		if (!Instance.isTransitioning) {
			Instance.transitionInTime = inTime;
			Instance.transitionOutTime = outTime;
			Instance.transitionColor = color;
			Instance.StartCoroutine(Instance.Transition(onObscured, onCompleted));
		}
	}
	
	IEnumerator Transition(Action onObscured, Action onCompleted)
	{
		isTransitioning = true;
		GetComponent<GUITexture>().color = Color.clear;
		GetComponent<GUITexture>().enabled = true;
		
		for (float t = 0.0f; t < 1.0f; ) 
		{
			// Each frame adds deltaTime divided by the fade time. For example, 0.02 s frames over
			// 0.5 s add 0.04 each, so t reaches 1 in about 25 frames.
			t = Mathf.Clamp01(t + Time.deltaTime / transitionInTime);
			// Lerp starts from the current color rather than the start color, so progress
			// compounds, and the color equals the target once t is 1.
			GetComponent<GUITexture>().color = Color.Lerp(GetComponent<GUITexture>().color, transitionColor, t);
			yield return null;
		}
		
		if (onObscured != null) {
			onObscured();
		}
		
		for (float t = 0.0f; t < 1.0f; ) 
		{
			t = Mathf.Clamp01(t + Time.deltaTime / transitionOutTime);
			GetComponent<GUITexture>().color = Color.Lerp(GetComponent<GUITexture>().color, Color.clear, t);
			yield return null;
		}

		// Forces a fully clear color before the overlay is hidden.
		GetComponent<GUITexture>().color = Color.clear;
		GetComponent<GUITexture>().enabled = false;
		isTransitioning = false;

		if (onCompleted != null) {
			onCompleted();
		}
	}
	
	void Awake () {
		overlayTexture = GetComponent<GUITexture>();
		if (overlayTexture == null) {
			overlayTexture = gameObject.AddComponent<GUITexture>();
		}
		
		// A 1x1 texture is tinted by the overlay color, and pixelInset stretches it to the screen
		// size read at Awake.
		overlayTexture.texture = new Texture2D(1, 1);
		overlayTexture.pixelInset = new Rect(0.0f, 0.0f, Screen.width, Screen.height);
	}

}

}
