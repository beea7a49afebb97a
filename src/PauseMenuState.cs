/*
 * Menu state for the pause menu: it shows PausePanel on entry and hides it on exit.
 */
using UnityEngine;
using GalneLor.StatesSystem;
using GalneLor.Patterns;


    public class PauseMenuState : DefaultState<MenusController>
    {
		
        public PauseMenuState()
        {

        }

        public override void Start()
        {
			_context.PausePanel.Show();
		}

        public override void End()
        {
			_context.PausePanel.Hide();
	    }
    }
