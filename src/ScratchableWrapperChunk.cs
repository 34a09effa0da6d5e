/*
 * Runs the wrapper's scale correction as one construction step.
 */
using UnityEngine;

namespace WelreNia
{
    public class ScratchableWrapperChunk : BaseConstructionChunk
    {
        public UniformScalePanelWrapper wrapper;

        public override void ProcessTask()
        {
            wrapper.CorrectingScale(true);
        }

    }
}
