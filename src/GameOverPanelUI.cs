/*
 * Game-over panel: each show fades its canvas group from alpha 0 to 1 over 1.5 seconds and
 * re-enables skip. A skip click raises OnSkip and then disables the button until the next show.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GameOverPanelUI : ShowHideUI
{
	[SerializeField]
	private CanvasGroup _canvasGroup;
	[SerializeField]
	private Button _skipButton;
	
	public event Action OnSkip;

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

		_canvasGroup.alpha = 0;

		_skipButton.interactable = true;

		LeanTween.value(_canvasGroup.gameObject, 0.0f, 1.0f, 1.5f).setOnUpdate((float alpha) =>
		{
			_canvasGroup.alpha = alpha;
		});
	}

	protected override void HideStarted()
	{
		base.HideStarted();
	}

	private void OnSkipClicked()
	{
		if (OnSkip != null)
			OnSkip();

		_skipButton.interactable = false;
	}

	#endregion
}
