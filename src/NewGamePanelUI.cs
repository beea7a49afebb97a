/*
 * Intro panel that resets its scroll snap to the first element on each show. Skip advances one
 * element; on the last element it raises OnIntroFinished and disables itself until the next show.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class NewGamePanelUI : ShowHideUI
{
	[SerializeField]
	private SimpleScrollSnap _scrollSnap;
	[SerializeField]
	private Button _skipButton;
	
	public event Action OnIntroFinished;

	#region UI callbacks

	protected override void Awake()
	{
		base.Awake();

		if (_skipButton != null)
			_skipButton.onClick.AddListener(OnSkipClicked);
	}
	
	protected override void ShowStarted()
	{
		base.ShowStarted();

		_scrollSnap.SelectElement(0);

		_skipButton.interactable = true;
	}

	private void OnSkipClicked()
	{
		// With 3 elements, clicks at index 0 and 1 advance, and the click at index 2 finishes.
		if (_scrollSnap.SelectedElement < _scrollSnap.ElementsCount - 1)
		{
		    _scrollSnap.NextElement();
        }
		else
		{
			if (OnIntroFinished != null)
				OnIntroFinished();
            
			_skipButton.interactable = false;
		}
	}
	
	#endregion
}
