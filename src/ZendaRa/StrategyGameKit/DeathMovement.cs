/*
 * Plays the character's death. The animation it reports stays at idle0. On gaining control, it
 * spawns a weapon prefab at the "shenzi" collider and pushes it away, and turns the skeleton into
 * a ragdoll. It also tweens the "touying" bone to a point beside the weapon collider over one
 * second. Finally, it moves every collider under the character to the MajorCharacterDeath layer
 * and pushes the skeleton's weapon body up and back.
 */
using UnityEngine.UI;
using UnityEngine;
using DG.Tweening;

namespace ZendaRa.StrategyGameKit
{
    public class DeathMovement : Movement
    {
        AnimationState animation;

        public override Movement Init(Character character)
        {
            animation=AnimationState.idle0;
            return base.Init(character);
        }
        public override AnimationState AnimationState
        {
            get
            {
                return animation;
            }
        }
        public override void GainingControl()
        {
            GameObject gunPrefab = Resources.Load("Prefab/Weapon/deathWeapon") as GameObject;
            GameObject gun = GameObject.Instantiate(gunPrefab);
            // Every Find here expects its child path to exist under the character; a missing path
            // returns null, and the access that follows throws.
            gun.transform.position = transform.Find("skeleton/collider/shenzi").position;
            gun.GetComponent<Rigidbody2D>().AddForce(new Vector2(-1000, -200));
            // Pushing at a point 5 units to the right of the gun's centre makes it spin as well as
            // fly.
            gun.GetComponent<Rigidbody2D>().AddForceAtPosition(new Vector2(-300, 400), gun.transform.position + new Vector3(5, 0, 0));
            string weaponName = "shenzi";
            character.transform.Find("skeleton").GetComponent<Spine.Unity.Modules.SkeletonRagdoll2D>().Apply();
            Transform utilityRoot = character.transform.Find("skeleton/SkeletonUtility-Root");
            // Override mode lets the tween below move this bone instead of the animation.
            utilityRoot.Find("root/touying").GetComponent<Spine.Unity.SkeletonUtilityBone>().mode = Spine.Unity.SkeletonUtilityBone.Mode.Override;
            Vector3 shadowTarget = character.transform.Find("skeleton/collider/" + weaponName).position;
            // Keeps the bone's own height and takes only x and z from the weapon collider; the
            // tween target is then shifted 3.8 units left.
            shadowTarget = new Vector3(shadowTarget.x, utilityRoot.Find("root/touying").position.y, shadowTarget.z);
            utilityRoot.Find("root/touying").DOMove((shadowTarget + new Vector3(-3.8f, 0, 0)), 1, false);
            Collider2D[] collider2Ds = character.transform.GetComponentsInChildren<Collider2D>();
            for (int i = 0; i < collider2Ds.Length; i++)
            {
                collider2Ds[i].gameObject.layer = LayerMask.NameToLayer("MajorCharacterDeath");
            }
            character.transform.Find("skeleton/" + weaponName).GetComponent<Rigidbody2D>().AddForce(new Vector2(-1f, 1f) * 8000);
        }
    }
}
