/*
 * Drives a 2D platformer character as a state machine. Each frame, Update reads the arrow keys,
 * Left Shift, Z, X and R to pick a State. StateActions then turns that state into a velocity
 * passed to Controller2D.Move, and Animations copies the state and jump count into Animator
 * parameters. jumps counts jumps since the last landing (0 to 2) and gates double jump, attack and
 * the jump animations. The Attack coroutine holds the Attack state until it resets it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class Player : MonoBehaviour
{
    //statemachine
    public enum State
    {
        Idle, Run, Crouch, Attack, Jump, DoubleJump
    }
    private State state;

    //graphics
    public Transform sword;

    //Movement
    public float jumpHeight = 4;
    public float timeToJumpApex = .4f;

    public float runSpeed = 13;

    //damping
    public float groundDamping = 20;
    public float inAirDamping = 20;

    private bool faceRight = true;
    private bool invisible = false;
    private Rigidbody2D rb;
    private Controller2D controller;
    private Animator ani;
    private RaycastHit2D lastControllerColliderHit;
    //health
    public float hp;
    //movement
    private BoxCollider2D bc;
    private Vector3 velocity;
    private float jumpVelocity;
    private float gravity;
    private float velocityXSmoothing;


    //attacks
    public float attackRange;
    public float hitDamage;
    public LayerMask enemyLayer;
    private List<Collider2D> enemiesHit;
    private bool coroutineAllowed;
    public int swordSpawns;
    private bool swordSpawned;

    [HideInInspector]
    public float horizontalMove;
    private int jumps;


    // Use this for initialization
    void Start()
    {
        coroutineAllowed = true;
        enemiesHit = new List<Collider2D>();
        // Standard jump kinematics: with jumpHeight 4 and timeToJumpApex 0.4, gravity = -8 / 0.16
        // = -50, and jumpVelocity = 50 * 0.4 = 20.
        gravity = -(2 * jumpHeight) / Mathf.Pow(timeToJumpApex, 2);
        jumpVelocity = Mathf.Abs(gravity) * timeToJumpApex;

        ani = GetComponent<Animator>();
        rb = GetComponent<Rigidbody2D>();
        bc = GetComponent<BoxCollider2D>();
        controller = GetComponent<Controller2D>();


        jumps = 0;

        state = State.Idle;

        swordSpawned = false;
    }

    // Update is called once per frame
    void Update()
    {
        Debug.Log(state);


        horizontalMove = Input.GetAxisRaw("Horizontal");

        // True only when grounded and not attacking, so ground transitions are skipped for the
        // whole of an attack.
        if (PassReqs(true, false))
        {
            // Cancels the gravity added last frame so downward speed does not build up while
            // standing.
            velocity.y = 0;
            // Landing after a jump clears the jump count and returns to Idle before this frame's
            // input is read.
            if (jumps > 0)
            {
                jumps = 0;
                state = State.Idle;
            }

            if (Input.GetKey(KeyCode.UpArrow))
            {
                state = State.Jump;
            }
            else if (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.RightArrow))
            {
                state = State.Run;
            }
            else
            {
                if (state == State.Run)
                {
                    state = State.Idle;
                }
            }
        }


        // GetKeyDown fires only on the press frame, and jumps == 1 means exactly one jump has been
        // taken, so a held key cannot chain jumps.
        if (Input.GetKeyDown(KeyCode.UpArrow) && jumps == 1)
        {
            state = State.DoubleJump;
        }


        if (Input.GetKey(KeyCode.LeftShift) && PassReqs(true, false))
        {
            state = State.Crouch;
        }
        else if (state == State.Crouch)
        {
            state = State.Idle;
        }


        // Later assignments in Update win; Z overrides run, crouch or jump chosen above, but only
        // before any jump since the last landing.
        if (Input.GetKey(KeyCode.Z) && jumps < 1)
        {
            state = State.Attack;
        }

        // Fires at most once per Player instance, because swordSpawned is set back to false only
        // in Start.
        if (Input.GetKeyDown(KeyCode.X) && !swordSpawned)
        {
            swordSpawned = true;
            for (int i = 0; i < swordSpawns; i++)
            {
                Instantiate(sword, this.transform.position, Quaternion.identity);
            }

        }

        if (Input.GetKeyDown(KeyCode.R))
        {
            // Reloading the active scene recreates the Player, so Start runs again.
            UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        }

        // StateActions runs first, so Animations sees the jump count after this frame's increment.
        StateActions();
        Animations();

    }


    /// <summary>
    /// Returns true only when the controller's grounded flag equals isGrounded and being in Attack
    /// matches isAttacking.
    /// </summary>
    private bool PassReqs(bool isGrounded, bool isAttacking)
    {
        if (controller.collisions.below != isGrounded)
        {
            return false;
        }
        if ((state != State.Attack & isAttacking) || (state == State.Attack & !isAttacking))
        {
            return false;
        }
        return true;
    }

    private void Animations()
    {
        if (state == State.Run)
        {
            ani.SetFloat("Speed", 1);
        }
        else
        {
            ani.SetFloat("Speed", 0);
        }

        if (state == State.Attack)
        {
            ani.SetBool("Attacking", true);
        }
        else
        {
            ani.SetBool("Attacking", false);
        }

        if (state == State.Crouch)
        {
            ani.SetBool("Crouch", true);
        }
        else
        {
            ani.SetBool("Crouch", false);
        }

        // jumps 0 is grounded, 1 is the first jump, and 2 shows Sword Jump while rising and
        // switches back to Jump once velocity.y turns negative.
        if (jumps == 0)
        {
            ani.SetBool("Jump", false);
            ani.SetBool("Sword Jump", false);
        }
        if (jumps == 1)
        {
            ani.SetBool("Jump", true);
        }
        if (jumps == 2)
        {
            if (velocity.y < 0)
            {
                ani.SetBool("Jump", true);
                ani.SetBool("Sword Jump", false);
            }
            else
                ani.SetBool("Sword Jump", true);
        }
    }

    private void StateActions()
    {
        // The Jump state persists while airborne; the jumps == 0 check applies the impulse only
        // once per jump.
        if (state == State.Jump)
        {
            if (jumps == 0)
            {
                velocity.y = jumpVelocity;
                jumps++;
            }
        }
        if (state == State.DoubleJump)
        {
            if (jumps == 1)
            {
                // A double jump is 80% of the first: 16 with the default values.
                velocity.y = jumpVelocity * .8f;
                jumps++;
            }
        }

        if (state == State.Attack)
        {
            // Blocks a second coroutine while one runs; holding Z sets Attack again next frame and
            // starts a new one after the reset.
            if (coroutineAllowed)
            {
                StartCoroutine(Attack());
            }
        }
        // Crouching drops sprite alpha to 0.4 and raises the invisible flag that GetInvisible
        // reports.
        if (state == State.Crouch)
        {
            Color color = GetComponent<SpriteRenderer>().color;
            color.a = .4f;
            GetComponent<SpriteRenderer>().color = color;
            invisible = true;
        }
        else
        {
            Color color = GetComponent<SpriteRenderer>().color;
            color.a = 1f;
            GetComponent<SpriteRenderer>().color = color;
            invisible = false;
        }

        // Attacking and crouching stop horizontal motion and keep the current facing.
        if (state != State.Attack && state != State.Crouch)
        {
            if (horizontalMove != 0)
            {
                if (horizontalMove > 0)
                {
                    faceRight = true;
                }
                else
                {
                    faceRight = false;
                }
            }
            Flip();
            // Damping is a rate: SmoothDamp takes its inverse, the time in seconds to reach the target speed.
            velocity.x = Mathf.SmoothDamp(velocity.x, horizontalMove * runSpeed, ref velocityXSmoothing, 1 / (controller.collisions.below ? groundDamping : inAirDamping));
        }
        else
        {
            velocity.x = 0;
        }
        // Gravity is added every frame, and Move receives the per-frame displacement, velocity
        // times deltaTime.
        velocity.y += gravity * Time.deltaTime;
        controller.Move(velocity * Time.deltaTime);

    }
    /// <summary>
    /// Lasts about 0.35 s of frame time. Each frame it samples a circle one unit ahead in the
    /// direction captured at the start. Only between 0.1 s and 0.2 s does it damage each collider,
    /// once per attack, tracked in enemiesHit.
    /// </summary>
    IEnumerator Attack()
    {
        //Make sure we only attack once
        coroutineAllowed = false;

        //clear the list of enemies hit
        enemiesHit.Clear();

        //timer
        float timer = 0f;

        //store direction of player
        float dir = Mathf.Sign(transform.localScale.x);

        //run timer till max time
        while (timer < .35f)
        {
            //check for enemys
            Collider2D[] enemyCollider = Physics2D.OverlapCircleAll(transform.position + new Vector3(1*dir,0), attackRange, enemyLayer);

            //check the array if any of the colliders have been hit
            if (timer > .1 && timer < .2)
            {
                for (int i = 0; i < enemyCollider.Length; i++)
                {
                    if (!enemiesHit.Contains(enemyCollider[i]))
                    {
                        // Every collider on enemyLayer is expected to carry an Enemy component.
                        enemyCollider[i].GetComponent<Enemy>().TakeDamage(hitDamage);
                        enemiesHit.Add(enemyCollider[i]);
                    }
                }
            }

            //add to the timer 
            timer += Time.deltaTime;

            //finish
            yield return new WaitForEndOfFrame();
        }
        // Until this reset, PassReqs(true, false) fails, so Update cannot move the state out of
        // Attack.
        state = State.Idle;
        coroutineAllowed = true;
    }

    private void Flip()
    {
        // Match the sprite's scale to the facing direction.
        Vector3 theScale = transform.localScale;
        // Negates x only when its sign disagrees with faceRight, so repeated calls leave the scale
        // unchanged.
        if ((faceRight && theScale.x < 0) || (!faceRight && theScale.x > 0))
        {
            theScale.x *= -1;
        }
        transform.localScale = theScale;
    }


    private void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.tag == "Enemy")
        {
            // Each new contact with an Enemy-tagged object subtracts 3, with no lower bound
            // applied here.
            hp -= 3;
        }
    }
    private void OnCollisionExit2D(Collision2D col)
    {
        if (col.gameObject.tag == "Enemy")
        {
            // Clears any physics velocity left from the contact, since movement normally goes
            // through controller.Move.
            rb.velocity = new Vector3(0, 0);
        }
    }




    //Getters

    public State GetState()
    {
        return state;
    }
    public bool GetFaceRight()
    {
        return faceRight;
    }
    public bool GetInvisible()
    {
        return invisible;
    }


   


    /// <summary>
    /// Draws the same circle the Attack coroutine tests, for tuning attackRange in the editor.
    /// </summary>
    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        float dir = Mathf.Sign(transform.localScale.x);
        Gizmos.DrawWireSphere(transform.position + new Vector3(1 * dir, 0), attackRange);
    }


}
