/*
 * Plays the player's death. Dead disables the collider, plays the death sound and stores the
 * damage info. WantsControl fires once blood reaches zero and sets the gun, head and body bones to
 * Follow, so the skeleton animation drives them again. ForceMaintainControl then keeps the
 * movement in control. AnimationState compares the damage direction with the facing direction, so
 * Dead must store damage info before this movement takes over.
 */
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
    /// <summary>
    /// 人物死亡动画
    /// </summary>
	public class PlayerDeathMovement : Movement
	{
		public DamageInfo damageInfo;

		private bool isDeadth = false;

		private AnimationState animation;

		public override Movement Init( Character character )
		{
			animation = AnimationState.walk0;
			return base.Init( character );
		}
	
		public override AnimationState AnimationState
		{
			get
			{
                // die0 plays when the causer's x velocity has the same sign as the facing,
                // otherwise die1. For example, velocity x -3 with scale x 1 gives die1. Mathf.Sign
                // counts 0 as positive.
                if (Mathf.Sign(damageInfo.damageCauserVelocity.x) == Mathf.Sign(character.rootPos.localScale.x))
                {
                    return AnimationState.die0;
                }
                else
                {
                    return AnimationState.die1;
                }
			}
		}

		public override bool WantsControl()
		{
			if( character.Blood <= 0 )
			{
                // Casts Attacks to GunAttacks; both gun roots need a SkeletonUtilityBone.
                GunAttacks gunAttack = (GunAttacks)character.Attacks;
                gunAttack.gunRootTransform1.GetComponent<Spine.Unity.SkeletonUtilityBone>().mode = Spine.Unity.SkeletonUtilityBone.Mode.Follow;
                gunAttack.gunRootTransform2.GetComponent<Spine.Unity.SkeletonUtilityBone>().mode = Spine.Unity.SkeletonUtilityBone.Mode.Follow;

                character.Head.GetComponent<Spine.Unity.SkeletonUtilityBone>().mode = Spine.Unity.SkeletonUtilityBone.Mode.Follow;
                character.Body.GetComponent<Spine.Unity.SkeletonUtilityBone>().mode = Spine.Unity.SkeletonUtilityBone.Mode.Follow;
				return true;
			}else{
				return false;
			}
		}


		/// <summary>
		/// Always true, so once death takes control it keeps it.
		/// </summary>
		public override bool ForceMaintainControl()
		{
			return true;
		}	

		public override bool DoMove()
		{
			return false;
		}

		public void Dead( DamageInfo damageInfo)
		{
			// Disables the collider before the sound plays and the info is stored.
			GetComponent<Collider2D>().enabled = false;
			AudioManager.Instance.PlayTone("PlayerDead");
			this.damageInfo = damageInfo;
		}
	}
}
