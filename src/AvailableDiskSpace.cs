/*
 * Shows free disk space as a percentage of total space in a label every frame, but only while an
 * AudioRecorder is on the same object.
 */
using SimpleDiskUtils;

namespace WelreNia
{
	public class AvailableDiskSpace : TBBase 
	{
		public AudioRecorder recorder;
		public UILabel label;
		
		protected override void Init()
		{
			base.Init();
			
			recorder = GetComponent<AudioRecorder>();
		}
		
		private void Update()
		{
			EnsureInitialized();
			if(recorder)
			{
				var percent = 0f;
				var space = DiskUtils.CheckAvailableSpace(true) / 2;
				var total = DiskUtils.CheckTotalSpace(true) / 2;
				
				// A zero total gives 0 % and avoids dividing by zero.
				if(total != 0)
				{
					percent = ((float)space / (float)total) * 100;
				}
				else
				{
					percent = 0;
				}
				
				if(percent > 100)
				{
					percent = 100;
				}
				
				label.text = percent.ToString("0.00") + " %";
			}
		}
	}
}
