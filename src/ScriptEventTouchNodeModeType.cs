/*
 * Two touch node modes, Rectangle or Polygon, valued 0 and 1.
 */
namespace WelreNia
{
	public enum ScriptEventTouchNodeModeType
	{
		Rectangle,
		Polygon,
	}
}
