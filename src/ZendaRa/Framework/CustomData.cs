using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using ZendaRa.StrategyGameKit;

namespace ZendaRa
{
    /// <summary>
    /// Tuning and run state shared by the game's scripts, from Resources/Data/CustomData.json.
    /// </summary>
    public class CustomData
    {
        public static CustomData Instance;

        public DataUnion dataUnion;

        public void Init()
        {
            Instance = this;
        }
    }

    [Serializable]
    public class DataUnion
    {
        public float shellCaseXPowerMin;
        public float shellCaseXPowerMax;
        public float shellCaseYPowerMin;
        public float shellCaseYPowerMax;

        /// <summary>The hero; set by the hero's Character.</summary>
        [JsonIgnore]
        public Character mainCharacter;

        /// <summary>Ids ("1000" + weapon index) of the weapons the hero owns.</summary>
        public List<string> currWeapon;
    }
}
