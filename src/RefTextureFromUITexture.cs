/*
 * Mirrors takeTexture's main texture onto setTexture every frame, and does nothing until both
 * references are assigned.
 */
using UnityEngine;

namespace WelreNia
{
    public class RefTextureFromUITexture : TBBase
    {
        public UITexture takeTexture;

        public UITexture setTexture;


        public void SetTexture()
        {
            if (takeTexture && setTexture)
            {
                setTexture.mainTexture = takeTexture.mainTexture;
            }
        }

        void Update()
        {
            SetTexture();
        }
    }
}
