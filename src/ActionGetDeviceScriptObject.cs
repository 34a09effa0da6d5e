/*
 * Continues the flow along the output that matches the platform the reader runs on. The desktop,
 * iOS and Android outputs are checked independently in that order, and an unset output is skipped.
 */
using UnityEngine;

namespace WelreNia
{
	public class ActionGetDeviceScriptObject : ActionScriptObject
	{
		[Header("Out")]
		public ActionScriptObject outDesktopPath;
		public ActionScriptObject outIosPath;
		public ActionScriptObject outAndroidPath;

		public SimulatorViewModel simModel;

		public override void ExecuteAction()
		{
			base.ExecuteAction();
			// Desktop requires a standalone or editor run that is not the TC simulator.
			if(outDesktopPath != null && ReaderUtils.IsStandaloneOrEditor() && !ReaderUtils.IsTCSimulator())
			{
				outDesktopPath.ExecuteAction();
			}

			if(outIosPath != null)
			{
				// Under the simulator the platform comes from simModel, which must then be
				// assigned, instead of from ReaderUtils.
				if(ReaderUtils.IsTCSimulator())
				{
					if(simModel.IsRunning(RuntimePlatform.IPhonePlayer))
					{
						outIosPath.ExecuteAction();
					}
				}
				else
				{
					if(ReaderUtils.IsRunning(RuntimePlatform.IPhonePlayer))
					{
						outIosPath.ExecuteAction();
					}
				}
			}

			if(outAndroidPath != null)
			{
				if(ReaderUtils.IsTCSimulator())
				{
					if(simModel.IsRunning(RuntimePlatform.Android))
					{
						outAndroidPath.ExecuteAction();
					}
				}
				else
				{
					if(ReaderUtils.IsRunning(RuntimePlatform.Android))
					{
						outAndroidPath.ExecuteAction();
					}
				}
			}
		}
	}
}
