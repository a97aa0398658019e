/*
 * Drives a side-on fighter from keyboard input each frame: horizontal running with vertical motion
 * left to physics, facing flips, a tilt reset, an attack gated by a cooldown, a hold-to-block that
 * freezes movement, and one jump per landing. Start fills a fixed stat table into the weapon
 * array, then stores the rigidbody and animator that every action uses.
 */
using UnityEngine;

public class ArenaCombatControl : MonoBehaviour
{
    private Rigidbody2D Player;
    private Animator myAnimator;
    [SerializeField]
    private float speed;
    private bool LookRight = true;
    private bool canJump = false;
    /// <summary>
    /// Counts down by frame time and can go far below zero while idle; any value at or below zero
    /// lets the next Space press attack.
    /// </summary>
    private float attackSpeedCooldown;
    public WeaponStats[] weapons;
    public int currentWeapon;
    /// <summary>
    /// Static, so one value is shared by every instance; it is true only in the frame an attack
    /// starts.
    /// </summary>
    public static bool checkAttack = false;

    // Start is called before the first frame update
    private bool canMove = true;
    void Start()
    {
        SetWeaponStats();
        // Runs after SetWeaponStats, so the selected weapon's table speed is replaced by one
        // second.
        weapons[currentWeapon].attackSpeed = 1;
        Player = GetComponent<Rigidbody2D>();
        myAnimator = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        float horizontal = Input.GetAxis("Horizontal");
        float vertical = Input.GetAxis("Vertical");
        Movement(horizontal);
        FlipPlayer(horizontal);
        RotatePlayerZaxis(horizontal);
        Attack();
        Block();
        Jump();
    }
    void Movement(float horizontal)  //keyboard input float as a  value data argument
    {
        if (canMove)
        {
            Player.velocity = new Vector2(speed * horizontal, Player.velocity.y);
            myAnimator.SetFloat("speed", Mathf.Abs(horizontal));
        }
    }

    void Attack()
    {
        attackSpeedCooldown -= Time.deltaTime;
        if (Input.GetKeyDown(KeyCode.Space) && attackSpeedCooldown <= 0)
        {
            // Example: with weapon 1 (speed 2), the next Space press only counts two seconds
            // later.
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

    void Block()
    {
        if (Input.GetKeyDown(KeyCode.E))
        {
            myAnimator.SetBool("block", true);
            Player.velocity = Vector2.zero;
            canMove = false;
        }

        if (Input.GetKeyUp(KeyCode.E))
        {
            myAnimator.SetBool("block", false);
            canMove = true;
        }


    }

    void Jump()
    {
        if (Input.GetKeyDown(KeyCode.W) && canJump)
        {
            // Cleared here and set again only by a collision with a ground-tagged object, which
            // allows one jump per landing.
            canJump = false;
            Player.AddForce(new Vector2(0, 300));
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
        // Example: a reading of 300 becomes -60, which is within range and left alone; a reading
        // of 100 is above 90 and is reset.
        if (eulerRot.z > 180f)
            eulerRot.z -= 360f; //a left tilt reads below 0
        Vector3 local = transform.localPosition;

        // A tilt past 90 degrees either way is reset. Outside x -4 to 5 the rotation is always
        // reset.
        if (local.x < -4.0f || local.x > 5.0f)
        {
            transform.localRotation = Quaternion.Euler(0, 0, 0);
        }
        else
        {

            if (eulerRot.z > 90f)
            {
                // Mathf.Clamp(0, 0, 0) returns 0, so only z is zeroed here while x and y keep
                // their values.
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

    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "ground")
        {
            canJump = true;
        }
    }
    /// <summary>
    /// Writes indices 0 to 5, so the weapons array needs at least six entries or Start throws.
    /// </summary>
    void SetWeaponStats()
    {
        weapons[0].damageMin = 1;
        weapons[0].damageMax = 5;
        weapons[0].attackSpeed = 1;
        weapons[1].damageMin = 2;
        weapons[1].damageMax = 5;
        weapons[1].attackSpeed = 2f;
        weapons[2].damageMin = 3;
        weapons[2].damageMax = 6;
        weapons[2].attackSpeed = 2f;
        weapons[3].damageMin = 3;
        weapons[3].damageMax = 4;
        weapons[3].attackSpeed = 4f;
        weapons[4].damageMin = 6;
        weapons[4].damageMax = 12;
        weapons[4].attackSpeed = 1;
        weapons[5].damageMin = 5;
        weapons[5].damageMax = 10;
        weapons[5].attackSpeed = 3f;

    }
}
