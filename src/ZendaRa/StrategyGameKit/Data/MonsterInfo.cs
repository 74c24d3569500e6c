using System;

namespace ZendaRa.StrategyGameKit
{
    /// <summary>
    /// An enemy kind (GameData.monsterDataDictionary, by Id = the enemy's CharacterId).
    /// </summary>
    [Serializable]
    public class MonsterInfo
    {
        public string Id;
        public string AttackId;
        /// <summary>Item id, then the drop chance in percent.</summary>
        public string[] DropItem;
        public float DelayTimePerWave;
        public float AttackLastTime;
        /// <summary>"unarmed speed,armed speed".</summary>
        public string MoveSpeed;
        public float Coin;
    }
}
