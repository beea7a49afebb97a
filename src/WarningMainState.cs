/*
 * Warning state: on entry it shows the warning screen and plays the Start sound connection.
 */
using UnityEngine;
using GalneLor.StatesSystem;
using GalneLor.Patterns;
using GalneLor.Helpers;
using Prime31.TransitionKit;

public class WarningMainState : DefaultState<MainController>
{
	#region INHERITANCE METHODS

	public override void Start ()
	{
		Singleton<MenusController>.Instance.SetWarningScreen();
        SoundManager.PlayConnection("Start");
	}
	#endregion
}
