/*
 * Holds game tables deserialized from JSON lists. After Init it also holds dictionaries keyed by
 * Id, and Init publishes the object as Instance, so it must run after loading and before any
 * caller reads Instance or the dictionaries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZendaRa.StrategyGameKit;

namespace ZendaRa
{
    /// <summary>
    /// Attacks, enemy kinds, items and player profiles, from Resources/Data/GameData.json.
    /// </summary>
    public class GameData
    {
        public static GameData Instance;

        public List<AttackData> attackDataList;
        public List<MonsterInfo> monsterDataList;
        public List<ItemData> itemDataList;
        public List<PlayerProfile> profileList;

        public Dictionary<string, AttackData> attackDataDictionary;
        public Dictionary<string, MonsterInfo> monsterDataDictionary;
        public Dictionary<string, ItemData> itemDataDictionary;

        public void Init()
        {
            Instance = this;
            // ToDictionary throws on a duplicate Id or a null list, so every Id in each table must
            // be unique and every list present.
            attackDataDictionary = attackDataList.ToDictionary(a => a.Id, a => a);
            monsterDataDictionary = monsterDataList.ToDictionary(m => m.Id, m => m);
            itemDataDictionary = itemDataList.ToDictionary(i => i.Id, i => i);
        }
    }

    /// <summary>
    /// Adds MainMissionProgress to the base profile; FightScene reads the first profile's Gold.
    /// </summary>
    [Serializable]
    public class PlayerProfile : StrategyGameProfile
    {
        public string MainMissionProgress;
    }
}
