/*
 * Moves a top-down character on both axes from keyboard input, mirrors it to face its horizontal
 * motion and resets excess tilt. Space attacks are gated by the current weapon's attackSpeed, and
 * holding E freezes movement. Update runs these steps in a fixed order each frame, and all of them
 * use the rigidbody and animator that Start stores.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    private Rigidbody2D Player;
    private Animator myAnimator;              
    [SerializeField]
    private float speed;
    private bool LookRight = true;
    private float attackSpeedCooldown;
    public WeaponStats[] weapons;
    public int currentWeapon;
    public static bool checkAttack = false;

    // Start is called before the first frame update
    private bool canMove = true;
    void Start()
    {
        // Overwrites the asset's attackSpeed for the selected weapon, so its cooldown is one
        // second whatever value it held before.
        weapons[currentWeapon].attackSpeed = 1;
        Player = GetComponent<Rigidbody2D>();
        myAnimator = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        float horizontal = Input.GetAxis("Horizontal");
        float vertical = Input.GetAxis("Vertical");
        Movement(horizontal, vertical);
        FlipPlayer(horizontal);
        RotatePlayerZaxis(horizontal);
        attack();
        block();


    }
    void Movement(float horizontal, float vertical) //keyboard input float as a  value data argument
    {
        if (canMove)
        {
            // Both axes are set from input each frame, replacing whatever velocity physics gave
            // the body.
            Player.velocity = new Vector2(speed * horizontal, speed * vertical);

            // Example: full right and full up give 1 + 1 = 2, so diagonal movement reads as a
            // higher animator speed than straight movement.
            myAnimator.SetFloat("speed", Mathf.Abs(horizontal) + Mathf.Abs(vertical));
        }
    }

    void attack()
    {
        // Each press made at or below zero resets the countdown to attackSpeed seconds; every
        // other frame clears attack and checkAttack.
        attackSpeedCooldown -= Time.deltaTime;
        if (Input.GetKeyDown(KeyCode.Space) && attackSpeedCooldown <= 0)
        {
            attackSpeedCooldown = weapons[currentWeapon].attackSpeed;
            myAnimator.SetBool("attack", true);
            checkAttack = true;
        }
        else
        {
            myAnimator.SetBool("attack", false);
            checkAttack = false;
        }
        
    }

    void block()
    {
        if (Input.GetKeyDown(KeyCode.E))
        {
            myAnimator.SetBool("block", true);
            Player.velocity = Vector2.zero;
            // Velocity is zeroed once, and Movement ignores input until the E key-up frame
            // restores canMove.
            canMove = false;
        }

        if (Input.GetKeyUp(KeyCode.E))
        {
            myAnimator.SetBool("block", false);
            canMove = true;
        }
            

    }
    void FlipPlayer(float horizontal)
    {
        if ((horizontal > 0 && !LookRight) || (horizontal < 0 && LookRight))
        {
            LookRight = !LookRight;
            Vector3 playerScale = transform.localScale;
            playerScale.x *= -1; //flip my direction of the character
            transform.localScale = playerScale;
        }
    }
    void RotatePlayerZaxis(float horizonal)
    {


        Vector3 eulerRot = gameObject.transform.rotation.eulerAngles;
        if (eulerRot.z > 180f)
            eulerRot.z -= 360f; //a left tilt reads below 0
        Vector3 local = transform.localPosition;

        // A tilt past 90 degrees either way resets to 0.
        if (local.x < -4.0f || local.x > 5.0f)
        {
            transform.localRotation = Quaternion.Euler(0, 0, 0);
        }
        else
        {

            if (eulerRot.z > 90f)
            {
                // Only z is set to 0 here; the outer branch zeroes every axis.
                eulerRot.z = Mathf.Clamp(0, 0, 0);
                transform.rotation = Quaternion.Euler(eulerRot);
            }

            if (eulerRot.z < -90f)
            {
                eulerRot.z = Mathf.Clamp(0, 0, 0);
                transform.rotation = Quaternion.Euler(eulerRot);
            }
        }


    }
}
