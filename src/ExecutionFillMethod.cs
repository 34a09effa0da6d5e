/*
 * Three fill sources, Component, ChildComponent or ChildGameObjects, numbered 0 to 2.
 */
namespace WelreNia
{
	public enum ExecutionFillMethod
	{
		Component,
		ChildComponent,
		ChildGameObjects
	}
}
