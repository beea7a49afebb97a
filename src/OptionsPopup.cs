using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sound, music and tutorial options, read from the Blackboard when shown and written back on change.
/// </summary>
public class OptionsPopup : ShowHideUI
{
	[SerializeField]
	private Toggle _soundToggle;
	[SerializeField]
	private Slider _soundVolume;
	[SerializeField]
	private Toggle _musicToggle;
	[SerializeField]
	private Slider _musicVolume;
	[SerializeField]
	private Toggle _tutorialToggle;
	[SerializeField]
	private Button _closeButton;

	protected override void Awake()
	{
		base.Awake();

		_soundToggle.onValueChanged.AddListener(Blackboard.Instance.SetSFXState);
		_soundVolume.onValueChanged.AddListener(Blackboard.Instance.SetSFXVolume);
		_musicToggle.onValueChanged.AddListener(Blackboard.Instance.SetMusicState);
		_musicVolume.onValueChanged.AddListener(Blackboard.Instance.SetMusicVolume);
		_tutorialToggle.onValueChanged.AddListener(Blackboard.Instance.SetTutorialState);
		_closeButton.onClick.AddListener(OnCloseClicked);
	}

	protected override void ShowStarted()
	{
		// The controls take the stored options before the listeners exist on the first show, and
		// only raise unchanged values on later ones.
		_soundToggle.isOn = Blackboard.Instance.GetSFXState();
		_soundVolume.value = Blackboard.Instance.GetSFXVolume();
		_musicToggle.isOn = Blackboard.Instance.GetMusicState();
		_musicVolume.value = Blackboard.Instance.GetMusicVolume();
		_tutorialToggle.isOn = Blackboard.Instance.GetTutorialState();

		base.ShowStarted();
	}

	private void OnCloseClicked()
	{
		SoundManager.PlaySFX(SoundManager.LoadFromGroup("Click"));
		Blackboard.Instance.SaveOptions();
		Hide();
	}
}
