/*
 * Spawns a pooled effect at a position, mirrors it to face a direction, and has the framework
 * object's coroutine hand it back to the pool after a fixed delay.
 */
using System.Collections;
using UnityEngine;

namespace ZendaRa
{
    /// <summary>
    /// Plays pooled effects from "Prefab/Effect/" + id and returns each to the pool after EffectTime.
    /// </summary>
    public class ParticleManager : Singleton<ParticleManager>
    {
        private const float EffectTime = 1f;

        public GameObject PlayEffect(string id, Vector3 position, Transform parent, int direction, bool setParent = true)
        {
            GameObject effect = ResourceManager.Instance.GetObjectFromPool("Prefab/Effect/" + id, true, 10, typeof(PoolObject), setParent);
            if (parent != null)
            {
                effect.transform.SetParent(parent);
            }
            effect.transform.position = position;
            Vector3 scale = effect.transform.localScale;
            // Keeps the magnitude and sets only the sign: a local x scale of 2 or -2 becomes -2
            // for a negative direction, and 2 for zero or positive.
            scale.x = Mathf.Abs(scale.x) * (direction < 0 ? -1 : 1);
            effect.transform.localScale = scale;
            ZendaRaFramework.Instance.StartCoroutine(Recycle(effect, setParent));
            return effect;
        }

        private IEnumerator Recycle(GameObject effect, bool setParent)
        {
            yield return new WaitForSeconds(EffectTime);
            ResourceManager.Instance.ReturnObjectToPool(effect, setParent);
        }
    }
}
