/*
 * Returns the landscape or portrait version of the visualizer transform, the close screenshot
 * texture or the UI panel. GlobalUIModel.IsLandscapeUIActive() makes the choice on every call, so
 * callers get the object for the current orientation without checking it themselves.
 */
namespace WelreNia
{
	public class OrientationUIMapper : TBBase 
	{
		[UnityEngine.Header("Models")]
		public GlobalUIModel globalUIModel;
		
		public UnityEngine.Transform landscapeVisualizer;
		public UnityEngine.Transform portraitVisualizer;
		public UITexture landscapeCloseScreenshot;
		public UITexture portraitCloseScreenshot;

		public UIPanel landscapeUIPanel;
		public UIPanel portraitUIPanel;
		
		public UnityEngine.Transform GetVisualizer()
		{
			// globalUIModel must be assigned before any getter is called.
			if(globalUIModel.IsLandscapeUIActive())
			{
				return landscapeVisualizer;
			}
			else
			{
				return portraitVisualizer;
			}
		}
		
		public UITexture GetCloseScreenshot()
		{
			if(globalUIModel.IsLandscapeUIActive())
			{
				return landscapeCloseScreenshot;
			}
			else
			{
				return portraitCloseScreenshot;
			}
		}
		
		public UIPanel GetUIPanel()
		{
			if(globalUIModel.IsLandscapeUIActive())
			{
				return landscapeUIPanel;
			}
			else
			{
				return portraitUIPanel;
			}
		}
	}
}
