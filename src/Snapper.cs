/*
 * Tests whether two paired transforms lie closer than a threshold.
 */
using System;
using UnityEngine;

namespace WelreNia
{
    [Serializable]
    public class Snapper
    {

        public Transform OwnPoint;
        public Transform ForeignPoint;


        public bool IsNearEnough(float treshold)
        {
            // The test is strictly less than: a distance of 0.5 with a threshold of 0.5 is not
            // near enough.
            return Vector3.Distance(OwnPoint.position, ForeignPoint.position) < treshold;
        }
    }
}
