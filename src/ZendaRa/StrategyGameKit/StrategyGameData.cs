/*
 * Game configuration and save data kept on a ScriptableObject. StrategyGameData.Init publishes
 * itself as the static Instance and then initialises the profile, the character config and the
 * attack config, in that order. The configs are authored as lists, which Unity serializes; their
 * Init methods build the lookup dictionaries, which Unity does not serialize, so those
 * dictionaries are null or stale until Init runs. CharacterData protects three stats: the property
 * setters call WriteToProtobuf (empty here), while the Set methods and Clone assign without it.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using ZendaRa;

using System.Linq;

using ZendaRa.Events;

namespace ZendaRa.StrategyGameKit
{
    [Serializable]
    public class CharacterData
    {
        public string id;

        public string modelId;

        public string attacks;

        [SerializeField]
        private float maxBlood;

        public float bloodStars;

        [SerializeField]
        private float attackValue;

        public float attackStars;

        /// <summary>
        /// Defaults to 1, not 0, for data that never sets it.
        /// </summary>
        [SerializeField]
        private float defenceValue = 1;

        public string resourcePath;

        public float attackRange;

        public string icon;

        public int gold;

        public float speed;

        public string name;

        public string destription;

        public string specialDescription;

        public int quality;

        public float crit;

        public string deathEffeckId;


        public float MaxBlood
        {
            get
            {
                return maxBlood;
            }
            set
            {
                maxBlood = value;
                WriteToProtobuf();
            }
        }

        /// <summary>
        /// Unlike the MaxBlood setter, this skips WriteToProtobuf; the same holds for the other Set
        /// methods.
        /// </summary>
        public void SetMaxBlood(float blood)
        {
            maxBlood = blood;
        }

        public float AttackValue
        {
            get
            {
                return attackValue;
            }
            set
            {
                attackValue = value;
                WriteToProtobuf();
            }
        }

        public void SetAttackValue(float value)
        {
            attackValue = value;

        }

        public float DefenceValue
        {
            get
            {
                return defenceValue;
            }
            set
            {
                defenceValue = value;
                WriteToProtobuf();
            }
        }

        public void SetDefenceValue(float value)
        {
            defenceValue = value;

        }

        /// <summary>
        /// Copies every field, the private stats included, directly, without calling
        /// WriteToProtobuf.
        /// </summary>
        public void Clone(CharacterData source)
        {
            id = source.id;
            modelId = source.modelId;
            attacks = source.attacks;
            maxBlood = source.maxBlood;
            bloodStars = source.bloodStars;
            attackValue = source.attackValue;
            attackStars = source.attackStars;
            defenceValue = source.defenceValue;
            resourcePath = source.resourcePath;
            attackRange = source.attackRange;
            icon = source.icon;
            gold = source.gold;
            speed = source.speed;
            crit = source.crit;
            name = source.name;
            specialDescription = source.specialDescription;
            destription = source.destription;
            quality = source.quality;
            deathEffeckId = source.deathEffeckId;
        }


        public void ReadFromProtobuf()
        {
        }

        public void WriteToProtobuf()
        {
        }
    }

    [Serializable]
    public class CharacterDataConfig
    {
        /// <summary>
        /// 英雄品质总个数（没有空间进行扩展，灵活指定）
        /// </summary>
        private const int MAX_QUALITY_LENGTH = 4;

        [HideInInspector]
        public Dictionary<string, CharacterData> characterDataDictionary;

        [HideInInspector]
        public Dictionary<string, CharacterData> opponentDataDictionary;

        public List<CharacterData> characterDataModelList;
        public Dictionary<string, CharacterData> characterDataModelDictionary;
        public List<List<string>> characterQualityList;



        public void Init()
        {
            // ToDictionary throws on a duplicate or null modelId. The two dictionaries built here
            // are separate objects, but they hold the same CharacterData instances, so editing one
            // entry shows in both.
            characterDataModelDictionary = characterDataModelList.ToDictionary(cd => cd.modelId, cd => cd);
            opponentDataDictionary = characterDataModelList.ToDictionary(cd => cd.modelId, cd => cd);
            // Starts empty; nothing in this class fills it.
            characterDataDictionary = new Dictionary<string, CharacterData>();
            characterQualityList = new List<List<string>>();
            // Creates exactly four quality buckets, indices 0–3.
            for (int i = 0; i < MAX_QUALITY_LENGTH; i++)
            {
                characterQualityList.Add(new List<string>());
            }
            for (int i = 0; i < characterDataModelList.Count; i++)
            {
                var character = characterDataModelList[i];
                // Quality is used as an index, so a value outside 0–3 throws. For example, a model
                // "m5" with quality 2 is added to characterQualityList[2].
                characterQualityList[character.quality].Add(character.modelId);
            }
        }
    }


    [Serializable]
    public class AttackDataConfig
    {
        public List<ProjectileData> projectileDataList;
        public Dictionary<string, ProjectileData> projectileDataDictionary;

        public List<DamageBoxData> damageBoxDataList;
        public Dictionary<string, DamageBoxData> damageBoxDataDictionary;

        public List<BuffData> buffDataList;
        public Dictionary<string, BuffData> buffDataDictionary;

        public void Init()
        {
            // Each list must be non-null and have unique, non-null ids; otherwise ToDictionary
            // throws.
            projectileDataDictionary = projectileDataList.ToDictionary(p => p.id, p => p);
            damageBoxDataDictionary = damageBoxDataList.ToDictionary(d => d.id, d => d);
            buffDataDictionary = buffDataList.ToDictionary(b => b.id, b => b);
        }
    }


    [Serializable]
    public class ProjectileData
    {
        public string id;

        public ProjectileType projectileType;

        public ProjectileTargetType targetType;

        public ProjectileRotateType projectileRotateType;

        public PassThroughType passThroughType;

        public Vector3 colliderStartOffset;

        public BoxType boxType;

        public Vector2 boxSize;

        public float lauchAngle;

        public Vector3 particleStartOffset;

        public float delayTime;

        public float distance;

        public float speed;

        public float parentShiftTime;

        public float parentShift;

        public string resourcePath;

        public string damageBoxs;
        public string toneName;

        public string launchEffectId;

        public int maxPassiveNum;

        [HideInInspector]
        public float attackValue;

        [HideInInspector]
        public float attackValue2;
    }


    /// <summary>
    /// Carries one DamageInfo. Its setter is protected, but UpdateDamageInfoEventArgs lets callers
    /// reuse a single instance for each new hit.
    /// </summary>
    public class DamageInfoEventArgs : EventArgs
    {
        public DamageInfoEventArgs()
        {

        }

        public DamageInfoEventArgs(DamageInfo damageInfo)
        {
            this.DamageInfo = damageInfo;
        }

        public DamageInfo DamageInfo
        {
            get;
            protected set;
        }

        public virtual void UpdateDamageInfoEventArgs(DamageInfo damageInfo)
        {
            this.DamageInfo = damageInfo;
        }
    }


    [Serializable]
    public class DamageBoxData
    {
        public string id; //唯一标识

        public float damageRate;

        public ProjectileTargetType targetType;

        public BoxType boxType;

        public Vector3 offset;//生效位置偏差

        public Vector2 boxSize;//碰撞盒

        public string effectId;//特效

        public float effectDelayTime;

        public float delayTime;

        public float duration;

        public float parentShiftTime;

        public float parentShift;

        public bool canBlastUp;//敌人是否可以被击飞

        public float blastUpHeigh;

        public float targetShiftTime;

        public float targetShift;

        public float targetHoldDuration;

        public string targetEffectId;
        public string buffId;
        public string toneName;
        public int restoreEnergy;

    }

    [Serializable]
    public class BuffData
    {
        public string id;

        public BuffType buffType;

        public float value;

        public float duration;

        public float interval;

        public string effectId;

        public int skillLevel;
    }

    [Serializable]
    public class CharacterComposeData
    {
        public string characterId;
        public string characterCompose1;
        public string characterCompose2;
        public int gold;
        public float successRate;
        public int successNeedGold;
    }


    public class StrategyGameData : ScriptableObject
    {
        /// <summary>
        /// Null until Init has run on some instance; a later Init replaces it.
        /// </summary>
        public static StrategyGameData Instance;

        public StrategyGameProfile profile;

        public CharacterDataConfig characterDataConfig;

        public AttackDataConfig attackDataConfig;


        public List<CharacterComposeData> characterComposeDataList;


        public void Init()
        {
            // Instance is assigned before the sub-initialisations. If one of them throws, for
            // example on a duplicate id, Instance stays set while some dictionaries remain
            // unbuilt.
            Instance = this;
            profile.Init();
            characterDataConfig.Init();
            attackDataConfig.Init();
        }


    }

}
