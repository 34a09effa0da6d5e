/*
 * Runner that queues coroutines in addition to the plain actions it inherits.
 */
using System.Collections;

namespace RuntimeAudioClipLoader.Internal
{
	public interface IActionAndCoroutineRunner : IActionRunner
	{
		void Enqueue(IEnumerator coroutine);
	}
}
