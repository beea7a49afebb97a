/*
 * Menu state for the warning screen: it ends when the player skips or after a 10-second timer, and
 * both routes run SkipWarning, which marks a pending timer Stopped and goes to the main menu.
 */
using UnityEngine;
using GalneLor.StatesSystem;
using GalneLor.Patterns;
using GalneLor.Helpers;


    public class WarningMenuState : DefaultState<MenusController>
    {
		TimeHelper.TimerTask _task;

		public WarningMenuState()
        {

        }

        public override void Start()
        {
			_context.WarningPanel.Show();
			_context.WarningPanel.OnSkip += SkipWarning;
			
			// Created on the first entry and reset on later ones, so a single timer task is
			// reused.
			if (_task == null)
			{
				_task = TimeHelper.CreateTimerTask(10f, false, () => 
				{
					SkipWarning();
				});
			}
			else
			{
				_task.Reset();
			}
		}

        public override void End()
        {
			_context.WarningPanel.Hide();
			_context.WarningPanel.OnSkip -= SkipWarning;
	    }

		void SkipWarning()
		{
			if (!_task.Completed)
			{
				_task.Stopped = true;
			}
			LazySingleton<MainController>.Instance.NavigateToMainMenu(true);
		}
    }
