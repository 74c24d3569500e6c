using System;
using System.Collections.Generic;
using UnityEngine;

namespace ZendaRa
{
    /// <summary>
    /// Sprite collections by index (4: items), from Resources/Data/ZendaRaData.json. The art is not
    /// here, so each sprite is blank and carries only its name.
    /// </summary>
    public class ZendaRaData
    {
        public static ZendaRaData Instance;

        public SpriteCollectionConfig spriteCollectionConfig;

        public void Init()
        {
            Instance = this;
        }
    }

    [Serializable]
    public class SpriteCollectionConfig
    {
        public List<SpriteCollection> uiSpriteCollectionList;
    }

    [Serializable]
    public class SpriteCollection
    {
        public string name;
        public List<Sprite> spriteList;
    }
}
