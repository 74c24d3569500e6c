/*
 * Base component for timed effects on a character. Init stores the data and the target, then
 * schedules this component's removal after buffData.duration seconds. Until then, Update calls
 * DoBuff straight away and again every buffData.interval seconds.
 */
using System.Collections;
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
    // BUFF基类
    public class Buff : MonoBehaviour
    {
        protected float intervalTimer;
        protected BuffData buffData;
        protected Character character;
        public virtual void Init(BuffData buffData, Character character)
        {
            this.buffData = buffData;
            this.character = character;
            StartCoroutine(Remove(buffData.duration));
        }

        private void Update()
        {
            // intervalTimer starts at zero, so the first tick fires on the first Update.
            if (intervalTimer <= 0)
            {
                DoBuff();
                intervalTimer = buffData.interval;
            }
            else
            {
                intervalTimer -= Time.deltaTime;
            }
        }

        private IEnumerator Remove(float duration)
        {
            yield return new WaitForSeconds(duration);
            // Only this component is destroyed; its GameObject stays.
            Destroy(this);
        }

        protected virtual void DoBuff()
        {
        }
    }
}
