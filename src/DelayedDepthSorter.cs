using System;
using System.Collections.Generic;

namespace WelreNia
{

    /// <summary>
    /// Has a list of <see cref="TBNode"/> that has to be sorted by depth.
    /// Children in this list may destroy deleted without problems. But will not be removed fromt he list automaticly.
    /// </summary>
    public class DelayedDepthSorter : TBBase
    {
        /// <summary>
        /// The list of <see cref="TBNode"/> that has to be depth sorted.
        /// </summary>
        public List<TBNode> nodes = new List<TBNode>();

        /// <summary>
        /// Sorts the <see cref="nodes"/>.
        /// </summary>
        public void SortNodes()
        {
            // A full sort, for use after nodes' depths change; AddNode alone only keeps order for
            // nodes whose depth stays fixed.
            nodes.Sort(TBNode.SorterCompareFunc);
        }

        /// <summary>
        /// Adds a <see cref="TBNode"/> for sorting.
        /// </summary>
        /// <param name="node">The node.</param>
        public void AddNode(TBNode node)
        {
            // AddNode keeps the list ordered by inserting, so no full sort is needed per add.
            if (nodes.Count == 0)
            {
                nodes.Add(node);
            }
            else if (TBNode.SorterCompareFunc(node, nodes[0]) == -1)
            {
                // A node in front of the first element goes to index 0; the backward scan below
                // never inserts at 0.
                nodes.Insert(0, node);
            }
            else
            {
                // Scanning from the back places a new node after existing nodes of equal depth, so
                // insertion order among equals is kept.
                for (int i = nodes.Count; i > 0; i--)
                {
                    //Is the inserted node in front of the current node
                    if (TBNode.SorterCompareFunc(node, nodes[i - 1]) == -1)
                    {
                        //Do nothing go to next less deep node
                        continue;
                    }

                    //The node is behind the current node
                    nodes.Insert(i, node);
                    // Only -1 counts as in front, so the comparer must return exactly -1, not any
                    // negative number.
                    break;
                }
            }
        }
        /// <summary>
        /// Removes a <see cref="TBNode"/> from sorting list.
        /// </summary>
        /// <param name="node">The node.</param>
        public void RemoveNode(TBNode node)
        {
            // Removes only the first occurrence; a node added twice stays in the list once.
            nodes.Remove(node);
        }

    }
}
