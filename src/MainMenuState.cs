/*
 * Menu state for the main menu: entering shows MainPanel and MainBackground together, and leaving
 * hides both.
 */
using UnityEngine;
using GalneLor.StatesSystem;
using GalneLor.Patterns;


    public class MainMenuState : DefaultState<MenusController>
    {
		
        public MainMenuState()
        {

        }

        public override void Start()
        {
			_context.MainPanel.Show();
			_context.MainBackground.Show();
		}

        public override void End()
        {
			_context.MainPanel.Hide();
			_context.MainBackground.Hide();
	    }
    }
