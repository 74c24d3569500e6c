// Stand-in for the Spine sample's SpineboyBeginnerModel: a small working model of the sample character.
using UnityEngine;

namespace Spine.Unity.Examples
{
    public enum SpineBeginnerBodyState { Idle, Running, Jumping }

    public class SpineboyBeginnerModel : MonoBehaviour
    {
        public SpineBeginnerBodyState state;
        public bool facingLeft;
        public int shotCount;
        public float runSpeed = 4f;
        public float shootInterval = 0.12f;
        public float jumpSpeed = 10f;
        public float gravity = 30f;

        float speed, shootCooldown, verticalSpeed, groundY;

        public void TryMove(float speed)
        {
            this.speed = speed;
            if (speed != 0)
                facingLeft = speed < 0;
            if (state != SpineBeginnerBodyState.Jumping)
                state = speed == 0 ? SpineBeginnerBodyState.Idle : SpineBeginnerBodyState.Running;
        }

        public void TryShoot()
        {
            if (shootCooldown > 0)
                return;
            shootCooldown = shootInterval;
            shotCount++;
        }

        public void TryJump()
        {
            if (state == SpineBeginnerBodyState.Jumping)
                return;
            state = SpineBeginnerBodyState.Jumping;
            groundY = transform.position.y;
            verticalSpeed = jumpSpeed;
        }

        void Update()
        {
            float dt = Time.deltaTime;
            shootCooldown -= dt;
            Vector3 position = transform.position;
            position.x += speed * runSpeed * dt;
            if (state == SpineBeginnerBodyState.Jumping)
            {
                verticalSpeed -= gravity * dt;
                position.y += verticalSpeed * dt;
                if (position.y <= groundY)
                {
                    position.y = groundY;
                    state = SpineBeginnerBodyState.Idle;
                }
            }
            transform.position = position;
            var skeletonAnimation = GetComponent<SkeletonAnimation>();
            if (skeletonAnimation != null)
                skeletonAnimation.Skeleton.FlipX = facingLeft;
        }
    }
}
