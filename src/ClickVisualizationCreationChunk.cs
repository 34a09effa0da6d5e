/*
 * Adds a visualization of a clickable area to a hint target and registers it with the shared
 * click-area manager. The overlay is sized to match the nearest widget at or above the target.
 */
using UnityEngine;

namespace WelreNia
{
    public class ClickVisualizationCreationChunk : BaseConstructionChunk
    {
        public GameObject simulatorVisualizationPrefab;
        public GameObject parent;
        public ClickAreaVisualizationManager visualizationManager;


        /// <summary>
        /// Creates the overlay under the hint parent with the name "ButtonVisualization". It copies
        /// that widget's fixedPanel flag, width and height, then activates the overlay and adds its
        /// texture to the manager's allVisuals list.
        /// </summary>
        public override void ProcessTask()
        {
            GameObject target = GetCorrectHintParent(parent);
            GameObject visualization = target.AddChild(simulatorVisualizationPrefab, "ButtonVisualization", false);

            UITexture visualTexture = visualization.GetComponent<UITexture>();
            UIWidget widget = target.GetComponentInParent<UIWidget>();

            visualTexture.fixedPanel = widget.fixedPanel;
            visualTexture.width = widget.width;
            visualTexture.height = widget.height;
            visualization.SetActive(true);
            visualizationManager.allVisuals.Add(visualTexture);
        }

        /// <summary>
        /// Uses the first KeepCenteredInParent found under the given object, including inactive
        /// children. If there is none, the object itself is the parent.
        /// </summary>
        private GameObject GetCorrectHintParent(GameObject childObject)
        {
            KeepCenteredInParent kcip = childObject.GetComponentInChildren<KeepCenteredInParent>(true);
            GameObject go = null;
            if (kcip == null)
            {
                go = childObject;
            }
            else
            {
                go = kcip.gameObject;
            }

            return go;
        }
    }
}
