using GalneLor.Patterns;
using UnityEngine;

/// <summary>
/// Shows the confirmation and options popups over any screen.
/// </summary>
public class PopupsController : Singleton<PopupsController>
{
	[SerializeField]
	private ConfirmPopup _confirmPopup;
	[SerializeField]
	private OptionsPopup _optionsPopup;

	public ConfirmPopup ShowConfirmPopup(string title, string message)
	{
		_confirmPopup.SetTexts(title, message);
		_confirmPopup.Show();
		return _confirmPopup;
	}

	public void ShowOptionsPopup()
	{
		_optionsPopup.Show();
	}
}
