/*
 * Loading panel that fades its canvas group in over 1.5 seconds on each show. After a 2.5-second
 * delay, it blends the background from its Awake color to the target color over 1 second. A skip
 * click raises OnSkip and then disables the button.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SymelinLoadingPanelUI : ShowHideUI
{
	[SerializeField]
	private Color _backgroundColorTarget;
	[SerializeField]
	private Image _background;
	[SerializeField]
	private CanvasGroup _canvasGroup;
	[SerializeField]
	private Button _skipButton;
	
	private Color _defaultColor;

	public event Action OnSkip;

	#region UI callbacks

	protected override void Awake()
	{
		base.Awake();

		if (_skipButton != null)
			_skipButton.onClick.AddListener(OnSkipClicked);

		// This is captured once in Awake, so each show's blend starts from the background's
		// original color.
		_defaultColor = _background.color;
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

		// The delay starts when the show starts, so the blend begins 1 second after the 1.5-second
		// fade ends.
		LeanTween.value(_background.gameObject, 0.0f, 1.0f, 1f).setOnUpdate((float value) =>
		{
			_background.color = Color.Lerp(_defaultColor, _backgroundColorTarget, value);
		}).setDelay(2.5f);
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
