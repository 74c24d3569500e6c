using UnityEngine;

namespace ZendaRa
{
    /// <summary>
    /// Base of pooled objects. ResourceManager calls InitOnce once, when it creates the instance.
    /// </summary>
    public class PoolObject : MonoBehaviour
    {
        public string PoolPath { get; set; }

        public virtual void InitOnce()
        {
        }
    }
}
