/*
 * Six progress measures: total or per-loop time, unit and frame.
 */
namespace WelreNia
{
	public enum AnimationProgress
	{
		TotalTime,
		LoopTime,
		TotalUnit,
		LoopUnit,
		TotalFrame,
		LoopFrame
	}
}
