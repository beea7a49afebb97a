/*
 * Menu state for the loading screen: it ends when the player skips or when a 4.5-second timer
 * fires, and both routes run FinishLoading, which marks the timer Stopped if it has not completed
 * and moves on to the warning screen.
 */
using UnityEngine;
using GalneLor.StatesSystem;
using GalneLor.Patterns;
using GalneLor.Helpers;


    public class LoadingMenuState : DefaultState<MenusController>
    {
		TimeHelper.TimerTask _loadingTask;
		
        public LoadingMenuState()
        {

        }

        public override void Start()
        {
			_context.SymelinLoadingPanel.Show();
			_context.SymelinLoadingPanel.OnSkip += FinishLoading;
			
			// Created on the first entry and reset on later ones, so a single timer task is
			// reused.
			if (_loadingTask == null)
			{
				_loadingTask = TimeHelper.CreateTimerTask(4.5f, false, () => 
				{
					FinishLoading();
				});
			}
			else
			{
				_loadingTask.Reset();
			}
		}

        public override void End()
        {
			_context.SymelinLoadingPanel.Hide();
			_context.SymelinLoadingPanel.OnSkip -= FinishLoading;
        }

		void FinishLoading()
		{
			Debug.Log("FinishLoading");
			if (!_loadingTask.Completed)
			{
				_loadingTask.Stopped = true;
			}
			LazySingleton<MainController>.Instance.NavigateToWarning();
				
		}
    }
