using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
	public partial class Character
	{
		/// <summary>
		/// Applies a picked-up item: a weapon becomes owned and is taken out unless already in
		/// hand, bullets go to their weapon, blood heals up to MaxBlood.
		/// </summary>
		public void UseItem(ItemData itemData)
		{
			ChangeGunMovement changeGun = GetComponent<ChangeGunMovement>();
			switch (itemData.ItemType)
			{
				case "Weapon":
					string weaponId = "" + (1000 + itemData.WeaponIndex);
					if (!CustomData.Instance.dataUnion.currWeapon.Contains(weaponId))
						CustomData.Instance.dataUnion.currWeapon.Add(weaponId);
					if (changeGun.WeaponIndex != itemData.WeaponIndex)
						changeGun.PickUpWeapon(itemData.WeaponIndex);
					break;
				case "Bullet":
					changeGun.AddBullet(itemData.WeaponIndex, (int)itemData.Value);
					break;
				case "Blood":
					Blood = Mathf.Min(Blood + itemData.Value, CharacterData.MaxBlood);
					break;
			}
		}
	}
}
