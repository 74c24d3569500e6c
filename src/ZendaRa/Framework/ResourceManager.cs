/*
 * Keeps a stack of inactive instances per resource path. A get pops a live instance or
 * instantiates and initialises a new one; a return pushes the object back if it has a pool path
 * and there is room, and otherwise destroys it. The size passed on the latest get for a path is
 * the cap that returns check.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ZendaRa
{
    /// <summary>
    /// Pools instances of the prefab Resources.Load(path) gives. size caps the free instances kept
    /// per path; setParent keeps the object under the framework object (else at the scene root).
    /// </summary>
    public class ResourceManager : Singleton<ResourceManager>
    {
        private readonly Dictionary<string, Stack<GameObject>> pools = new Dictionary<string, Stack<GameObject>>();
        private readonly Dictionary<string, int> sizes = new Dictionary<string, int>();

        public GameObject GetObjectFromPool(string path, bool active, int size, Type type, bool setParent = true)
        {
            // Overwritten on every get, so the most recent caller's size becomes this path's cap.
            sizes[path] = size;
            Stack<GameObject> pool = Pool(path);
            GameObject go = null;
            // Pooled objects destroyed meanwhile (e.g. by a scene reset) are dropped.
            while (go == null && pool.Count > 0)
            {
                go = pool.Pop();
            }
            if (go == null)
            {
                go = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(path));
                // Only new instances are tagged with their path and initialised; reused ones keep
                // both from when they were created.
                foreach (PoolObject poolObject in go.GetComponents<PoolObject>())
                {
                    poolObject.PoolPath = path;
                    poolObject.InitOnce();
                }
            }
            go.transform.SetParent(setParent ? Holder : null);
            go.SetActive(active);
            return go;
        }

        public void ReturnObjectToPool(GameObject go, bool setParent = true)
        {
            if (go == null)
            {
                return;
            }
            PoolObject poolObject = go.GetComponent<PoolObject>();
            Stack<GameObject> pool = poolObject == null || poolObject.PoolPath == null ? null : Pool(poolObject.PoolPath);
            // A second return of an object already in the pool is ignored, so it is never pushed
            // twice.
            if (pool != null && pool.Contains(go))
            {
                return;
            }
            // Objects with no pool path are destroyed, as is any return past the cap: with size 10
            // and 10 free instances, the eleventh is destroyed.
            if (pool == null || pool.Count >= sizes[poolObject.PoolPath])
            {
                UnityEngine.Object.Destroy(go);
                return;
            }
            go.SetActive(false);
            if (setParent)
            {
                go.transform.SetParent(Holder);
            }
            pool.Push(go);
        }

        private Transform Holder
        {
            get { return ZendaRaFramework.Instance == null ? null : ZendaRaFramework.Instance.transform; }
        }

        private Stack<GameObject> Pool(string path)
        {
            Stack<GameObject> pool;
            if (!pools.TryGetValue(path, out pool))
            {
                pool = new Stack<GameObject>();
                pools[path] = pool;
            }
            return pool;
        }
    }
}
