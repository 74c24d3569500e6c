using System;

namespace ZendaRa.StrategyGameKit
{
    /// <summary>
    /// One weapon or enemy attack (GameData.attackDataDictionary, by Id).
    /// </summary>
    [Serializable]
    public class AttackData
    {
        public string Id;
        /// <summary>Blood one bullet or strike takes.</summary>
        public float Damage;
        public float BulletPower;
        /// <summary>Prefab "Prefab/Bullet/" + BulletName.</summary>
        public string BulletName;
        public int BulletNumPerTime;
        public float BulletAngle;
        /// <summary>Tone base name; "No" plays nothing.</summary>
        public string AttackAudio;
        public string ChangeBulletAudio;
        public float KillPower;
        /// <summary>Seconds between shots.</summary>
        public float CoolDown;
        public int CartridgeClipNum;
        /// <summary>Bullets in reserve at the start.</summary>
        public int MaxBulletNum;
    }
}
