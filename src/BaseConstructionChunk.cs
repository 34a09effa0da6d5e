/*
 * Defines construction steps that run through ProcessTask. Only the centering step does any work:
 * it moves an object under a centering sibling. The logic and script steps only carry their
 * fields.
 */
using UnityEngine;

namespace WelreNia
{
	public abstract class BaseConstructionChunk
	{
		public abstract void ProcessTask();
	}
	
	public class ConnectToCenteredChunk : BaseConstructionChunk
	{
		public GameObject centerObject;
	
		public override void ProcessTask()
		{
			KeepCenteredInParent keepCentered = centerObject.GetComponent<KeepCenteredInParent>();
			if (keepCentered == null)
			{
				// When the object has no KeepCenteredInParent of its own, it is moved under the
				// sibling that has one. The object needs a parent, and such a sibling must exist.
				centerObject.transform.parent = centerObject.transform.parent.gameObject.GetComponentInDirectChildren<KeepCenteredInParent>().transform;
			}
		}
	}
	
	public class BasicLogicChunk : BaseConstructionChunk
	{
		public GameObject childGameObject;
		public SceneData.Touch touchInfo;
		public bool showHint = true;
		public bool showHintAtAnchor;
	
		public override void ProcessTask()
		{
		}
	}
	
	public class BasicTigerScriptChunk : BaseConstructionChunk
	{
		public GameObject selfObject;
		public SceneData.Script scriptData;
	
		public override void ProcessTask()
		{
		}
	}
} // namespace WelreNia
