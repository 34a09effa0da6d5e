/*
 * Single-method contract that takes an Action into the runner's queue.
 */
using System;

namespace RuntimeAudioClipLoader.Internal
{
	public interface IActionRunner
	{
		void Enqueue(Action action);
	}
}
