/*
 * Watches for walls within 2 units on either side each frame and, when a wall-jump request is
 * pending, makes the character jump away from that wall. A request is either the UI jump button,
 * which FightSceneView.Instance.jump routes to JumpButton from Start until OnDestroy, or the K key
 * on the frame it is pressed. The jump is refused when grounded, when the AirMovementJump lacks
 * jumpStart, when the current movement is another type, or when the wall matches lastWallId. After
 * a jump, jumpFlagWithWall stays true for jumpStandTime seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZendaRa;
using ZendaRa.StrategyGameKit;

public class CharacterTouchCollider : MonoBehaviour
{

    Character character;
    RaycastHit2D[] jumpListenHitRight = new RaycastHit2D[1];
    RaycastHit2D[] jumpListenHitLeft = new RaycastHit2D[1];
    bool isJumping;
    Collision2D lastWall;
    public GameObject last;

    bool isButtonJump;

    public float jumpStandTime;

    void Awake()
    {

    }
    // Use this for initialization
    void Start()
    {
        character = transform.GetComponentInParent<Character>();
        Init();

    }

    public void Init()
    {      
        FightSceneView.Instance.jump += JumpButton;
    }

    void OnDestroy()
    {
        FightSceneView.Instance.jump -= JumpButton;
    }

    // Update is called once per frame
    void Update()
    {
        float rayRange = 2;

        int hitRight = Physics2D.RaycastNonAlloc(transform.position,
        Vector2.right,
        jumpListenHitRight,
        rayRange,
        1 << LayerMask.NameToLayer("Wall"));


        int hitLeft = Physics2D.RaycastNonAlloc(transform.position,
        Vector2.left,
        jumpListenHitLeft,
        rayRange,
        1 << LayerMask.NameToLayer("Wall"));

        // The right-hand wall wins when both rays hit, and JumpTo runs every frame a wall is in
        // range.
        if (hitRight > 0)
        {
            JumpTo(jumpListenHitRight[0].collider);
        }
        else if (hitLeft > 0)
        {
            JumpTo(jumpListenHitLeft[0].collider);
        }


    }

    public int lastWallId;
    public void JumpButton()
    {       
        AirMovementJump jump = character.GetComponent<AirMovementJump>();
        // A button press only counts while the jump component has jumpStart set, and it stays
        // pending until a wall is in range.
        if (jump.jumpStart)
        {
            isButtonJump = true;
        }      

    }


    public void JumpTo(Collider2D collider)
    {

        // GetKeyDown is true only on the frame K is pressed, so holding the key does not repeat
        // the jump.
        if (isButtonJump || Input.GetKeyDown(KeyCode.K))
        {
            // The request is consumed before the checks below, so a refused attempt still uses up
            // that press.
            isButtonJump = false;
      
            if (collider.gameObject.layer == LayerMask.NameToLayer("Wall"))
            {
                if (character.Grounded)
                {
                    return;
                }
                AirMovementJump jump = character.GetComponent<AirMovementJump>();


                if (!jump.jumpStart)
                {
                    return;
                }

                if (character.CurrentMovement is AirMovementJump || character.CurrentMovement is GroundMovementDigital)
                {                
                    // Jumping off the same wall twice in a row is refused, so the next wall jump
                    // needs a different wall.
                    if (lastWallId == collider.gameObject.GetInstanceID())
                    {
                        return;
                    }
                    Debugx.Log("...collision...==");
                    // Points away from the wall: character x 5 and wall x 3 gives Sign(2) = 1, a
                    // jump to the right.
                    jump.jumpWallDir = (int)Mathf.Sign(character.transform.position.x - collider.transform.position.x);

                    jump.isJumpWall = true;
                    jump.DoJump();
                    lastWallId = collider.gameObject.GetInstanceID();                    
                    jump.jumpFlagWithWall = true;
                    StopAllCoroutines();
                    StartCoroutine("ReturnLeg");
                }
            }
        }
    }

    private void OnCollisionStay2D(Collision2D collision)
    {

    }

    /// <summary>
    /// Each wall jump restarts the timer, so the flag clears jumpStandTime seconds after the last
    /// one.
    /// </summary>
    public IEnumerator ReturnLeg()
    {
        yield return new WaitForSeconds(jumpStandTime);
        AirMovementJump air = character.GetComponent<AirMovementJump>();
        air.jumpFlagWithWall = false;
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if(collision.tag == "Wall")
        {
         
        }
    }
}
