/*
 * Moves the player's Rigidbody with forces in each physics step. The movement input is scaled,
 * mirrored when controls are reversed, and raised on speed blocks. It adds a jump with gravity on,
 * a float or pull-down with gravity off, and optional velocity damping. Update latches joystick
 * presses and switches the Rigidbody's gravity to match GroundProperties.gravityOn.
 */
using UnityEngine;

public class PlayerControl : MonoBehaviour
{
    /// <summary>
    /// Copied when the component is created, so later speed changes do not reach a player that
    /// already exists.
    /// </summary>
    private float playerSpeed = PlayerControl.staticPlayerSpeed;
    public static float staticPlayerSpeed;
    public float bonusPlayerSpeed = 50;
    public float playerJumpHeight = 300;
    public float playerFalloff = 50;
    public float playerFloat = 50;
    public float slowDamping = 0.5f;
    public static bool reversed;
    public static bool dampingOn = true;
    private float summaryPlayerSpeed;

    private Vector3 movement;
    Rigidbody rb;
    public bool mayJump;
    private bool joystickJump;
    private bool joystickFalloff;




    // Use this for initialization
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        // Stores whether a GroundProperties is attached; FixedUpdate overwrites it from canJump
        // every step.
        mayJump = GetComponent<GroundProperties>();
    }
    void FixedUpdate()
    {
        float moveHorizontal;
        float moveVertical;
        moveHorizontal = Input.GetAxis("Horizontal") * 10;
        moveVertical = Input.GetAxis("Vertical") * 10;
        if (reversed == false)
        {
            movement = new Vector3(moveHorizontal, 0, moveVertical);
        }
        else
        {
            movement = new Vector3(-moveHorizontal, 0, -moveVertical);
        }
        // An axis gives up to ±10, so full input at a 0.02 s step becomes 0.2 per axis before the
        // speed is applied.
        movement *= Time.deltaTime;

        if (GroundProperties.isSpeedUp)
        {
            summaryPlayerSpeed = playerSpeed + bonusPlayerSpeed;
        }else{
            summaryPlayerSpeed = playerSpeed;
        }

        rb.AddForce(movement * summaryPlayerSpeed);
        mayJump = GroundProperties.canJump;



        // The jump force is added in every physics step while Space is held on a jump block, not
        // just once.
        if (joystickJump || Input.GetKey(KeyCode.Space))
        {
            if (mayJump && GroundProperties.gravityOn)
            {
                rb.AddForce(0, playerJumpHeight, 0);
            }
        }

        // The joystick button or C pulls the player down, only with gravity off.
        if ((joystickFalloff || Input.GetKey(KeyCode.C)) && !GroundProperties.gravityOn)
        {
            rb.AddForce(0, -playerFalloff, 0);
        }

        // The joystick button or Space floats the player, only with gravity off and no jump block.
        if ((joystickJump || Input.GetKey(KeyCode.Space)) && !GroundProperties.gravityOn && !mayJump)
        {
            // Floating is skipped while controls are reversed.
            if (!reversed)
            {
                rb.AddForce(0, playerFloat, 0);
            }

        }
        // Clearing the latches here makes each joystick press act in only one physics step.
        joystickJump = false;
        joystickFalloff = false;

        if (dampingOn)
        {
            Vector3 damping;
            // Pushes against the current velocity; with slowDamping 0.5, a velocity of (4,0,0)
            // gets a force of (-2,0,0).
            damping = new Vector3(-rb.velocity.x, -rb.velocity.y, -rb.velocity.z);
            damping *= slowDamping;
            rb.AddForce(damping);
        }
    }
    void Update()
    {
        // A button press lasts one frame, so it is kept here for the next physics step.
        joystickJump |= Input.GetKeyDown(KeyCode.Joystick1Button1);
        joystickFalloff |= Input.GetKeyDown(KeyCode.Joystick1Button2);

        if (GroundProperties.gravityOn)
        {
            rb.useGravity = true;
        }
        if (!GroundProperties.gravityOn)
        {
            rb.useGravity = false;
        }

    }
}
