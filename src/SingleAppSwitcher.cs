/*
 * On initialization, activates one of two assigned objects, chosen by ReaderUtils.IsSingleApp.
 */
using UnityEngine;

namespace WelreNia
{
    public class SingleAppSwitcher : TBBase
    {

        public GameObject singleAppObject;
        public GameObject cymevexsObject;

        protected override void Init()
        {
            base.Init();

            // Neither branch deactivates the other object, so its active state is left as set in
            // the scene.
            if (ReaderUtils.IsSingleApp())
            {
                singleAppObject.SetActive(true);
            }
            else
            {
                cymevexsObject.SetActive(true);
            }
        }
    }
}
