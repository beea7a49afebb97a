/*
 * Base for panels that appear and disappear by toggling their GameObject, raising start and finish
 * callbacks around each change. Show and Hide call their start and finish steps back to back, so
 * the transition flags are true only while the start callbacks run. Subclasses override the
 * virtual steps to add effects such as fades.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class ShowHideUI : MonoBehaviour {
	
	public Action OnShowStart = null;
	public Action OnShowFinish = null;

	public Action OnHideStart = null;
	public Action OnHideFinish = null;

	#region Delegates

	public bool IsShown {
		get {
			return this.gameObject.activeSelf;
		}
	}

	public bool IsTransitioningToShown {
		get;
		private set;
	}

	public bool IsTransitioningToHidden {
		get;
		private set;
	}

	#endregion

	#region Working Datas

	protected Vector3 _defaultPosition;
	protected Vector3 _defaultScale;

	#endregion

	#region Unity

	/// <summary>
	/// Stores the load-time local position and scale for subclasses; subclasses that override this
	/// call the base so these stay set.
	/// </summary>
	protected virtual void Awake() {
		_defaultPosition = this.transform.localPosition;
		_defaultScale = this.transform.localScale;
	}

	#endregion

	public void Show() {
		if(!IsShown || !IsTransitioningToShown) {
			ShowStarted();
			ShowFinised();
		}
	}

	protected virtual void ShowStarted() {
		IsTransitioningToShown = true;
		// Activation happens before OnShowStart fires, so listeners already see IsShown as true.
		this.gameObject.SetActive(true);

		if(OnShowStart != null) {
			OnShowStart();
		}
	}

	protected virtual void ShowFinised() {
		IsTransitioningToShown = false;

		if(OnShowFinish != null) {
			OnShowFinish();
		}
	}

	public void Hide() {
		if(IsShown && !IsTransitioningToHidden) {
			HideStarted();
			HideFinised();
		}
	}

	protected virtual void HideStarted() {
		IsTransitioningToHidden = true;

		if(OnHideStart != null) {
			OnHideStart();
		}
	}

	protected virtual void HideFinised() {
		// Deactivation happens before the finish callback, so IsShown is already false inside
		// OnHideFinish.
		this.gameObject.SetActive(false);
		IsTransitioningToHidden = false;

		if(OnHideFinish != null) {
			OnHideFinish();
		}
	}
}
