/*
 * Asks the assigned game scene coordinator to close the game, if any, then completes successfully.
 */
using UnityEngine;

namespace WelreNia
{
	public class CloseGameCommand : Command
	{
		public GameSceneCoordinator Coordinator;

		protected override void Execute(Parameter parameter)
		{
			base.Execute(parameter);

			if(Coordinator)
			{
				Coordinator.CloseGame();
			}
			
			Complete(true);
		}
	}
}
