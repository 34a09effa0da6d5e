/*
 * Keeps, for each group number, the CollisionGroup components registered so far. As each one
 * registers, it makes the physics engine ignore collisions between the new member's collider and
 * the colliders of active members already in that group. The first member of a group only creates
 * the list.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

namespace WelreNia
{
    public class CollisionGroupTracker : TBBase
    {
        public Dictionary<int, List<CollisionGroup>> Groups = new Dictionary<int, List<CollisionGroup>>();
        public void RegisterGroup(CollisionGroup groupp)
        {
            if (Groups.ContainsKey(groupp.Group))
            {
                // Runs on every registration, including a repeat one by a member already listed,
                // and pairs it with each other listed member whose object is active in the
                // hierarchy.
                EnableCollisionDetectionFor(groupp, Groups[groupp.Group]);
                if (!Groups[groupp.Group].Contains(groupp))
                {
                    Groups[groupp.Group].Add(groupp);
                }
            }
            else
            {
                List<CollisionGroup> newGroup = new List<CollisionGroup>();
                newGroup.Add(groupp);
                Groups.Add(groupp.Group, newGroup);
            }
        }
        private void EnableCollisionDetectionFor(CollisionGroup groupp, List<CollisionGroup> groups)
        {
            foreach (CollisionGroup mygroupp in groups)
            {
                if (
                    groupp != mygroupp &&
                    mygroupp.gameObject.activeInHierarchy)
                {
                    Physics.IgnoreCollision(
                        groupp.Col,
                        mygroupp.Col
                    );
                }
            }
        }
    }
}
