using System.Text.Json.Nodes;
using UnityEngine;
using ZendaRa.StrategyGameKit;

namespace ZendaRa
{
    /// <summary>
    /// The framework's scene object: hosts coroutines that outlive pooled objects, holds pooled
    /// instances, and loads the game's data at Awake, so it must come first in a scene.
    /// </summary>
    public class ZendaRaFramework : MonoBehaviour
    {
        public static ZendaRaFramework Instance;

        private void Awake()
        {
            Instance = this;
            DataFile.Load<GameData>("Data/GameData").Init();
            DataFile.Load<CustomData>("Data/CustomData").Init();
            DataFile.Load<ZendaRaData>("Data/ZendaRaData").Init();

            JsonNode node = DataFile.LoadNode("Data/StrategyGameData");
            StrategyGameData data = ScriptableObject.CreateInstance<StrategyGameData>();
            data.profile = GameData.Instance.profileList[0];
            data.characterDataConfig = DataFile.Read<CharacterDataConfig>(node["characterDataConfig"]);
            data.attackDataConfig = DataFile.Read<AttackDataConfig>(node["attackDataConfig"]);
            data.Init();
        }
    }
}
