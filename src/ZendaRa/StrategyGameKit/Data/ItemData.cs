using System;

namespace ZendaRa.StrategyGameKit
{
    /// <summary>
    /// A pickup (GameData.itemDataDictionary, by Id). ItemType "Weapon" gives weapon WeaponIndex,
    /// "Bullet" adds Value bullets to it, "Blood" heals Value.
    /// </summary>
    [Serializable]
    public class ItemData
    {
        public string Id;
        public string ItemType;
        public int WeaponIndex;
        public float Value;
    }
}
