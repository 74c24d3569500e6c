/*
 * Transform helpers: a breadth-first lookup of a named descendant and a test for a component.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
    public static class TransformExtensions
    {
        /// <summary>
        /// Breadth-first search of the descendants for a name or an "a/b" path.
        /// </summary>
        public static Transform FindDeepChild(this Transform parent, string name)
        {
            Queue<Transform> queue = new Queue<Transform>();
            queue.Enqueue(parent);
            while (queue.Count > 0)
            {
                Transform current = queue.Dequeue();
                // Find looks only among current's direct children, or along a relative path.
                // Levels are therefore searched in order, the shallowest match wins, and null
                // means no level matched.
                Transform found = current.Find(name);
                if (found != null)
                {
                    return found;
                }
                for (int i = 0; i < current.childCount; i++)
                {
                    queue.Enqueue(current.GetChild(i));
                }
            }
            return null;
        }

        /// <summary>
        /// Checks only this transform's own object; children are not searched.
        /// </summary>
        public static bool HasComponent<T>(this Transform transform) where T : Component
        {
            return transform.GetComponent<T>() != null;
        }
    }
}
