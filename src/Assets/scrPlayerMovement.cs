using UnityEngine;

/// <summary>
/// Controls the movement, view direction, jumping, and mouse interaction of the player character.
/// </summary>
public class scrPlayerMovement : MonoBehaviour
{
    /// <summary>
    /// The speed factor for player movement.
    /// </summary>
    public float speed = 5.0f;

    /// <summary>
    /// The sensitivity factor for camera vertical rotation.
    /// </summary>
    public float lookSensitivity = 1.0f;

    /// <summary>
    /// The sensitivity factor for camera roll rotation.
    /// </summary>
    public float rollSensitivity = 0.05f;

    /// <summary>
    /// The force applied when the player jumps.
    /// </summary>
    public float jumpForce = 50f;

    /// <summary>
    /// Set to -1 to invert camera vertical angle, or 1 for normal controls.
    /// </summary>
    float invertX = -1f;

    /// <summary>
    /// The player character's camera.
    /// </summary>
    GameObject view;

    /// <summary>
    /// The movement factor along the x-axis.
    /// </summary>
    float rightLefts;

    /// <summary>
    /// The movement factor along the z-axis.
    /// </summary>
    float forwardBackward;

    /// <summary>
    /// The vertical rotation factor of the camera.
    /// </summary>
    float lookX;

    /// <summary>
    /// The horizontal rotation factor of the player character.
    /// </summary>
    float lookY;

    /// <summary>
    /// The roll rotation factor of the camera.
    /// </summary>
    float roll;

    /// <summary>
    /// The essentially binary jump factor. <br />
    /// 0 if key not pressed / jump recharged, 1 if key pressed.
    /// </summary>
    float jump;

    /// <summary>
    /// The rigidbody of the player character.
    /// </summary>
    Rigidbody rb;

    /// <summary>
    /// Is updated by PlayerMoveState to toggle the player's controls.
    /// </summary>
    bool controlsEnabled = true;

    /// <summary>
    /// Calls PlayerMoveState() to free the cursor here
    /// </summary>
    void Start()
    {
        view = transform.Find("Camera").gameObject;
        rb = gameObject.GetComponent<Rigidbody>();
        // Play begins with movement off and the cursor free for the intro buttons. EndConvoButton
        // turns control on.
        PlayerMoveState(false);
    }

    /// <summary>
    /// This process perpetuates.
    /// </summary>
    void Update()
    {
        UpdateInput();
        if (Input.GetKeyDown(KeyCode.B)) //temp keybind to toggle cursor lock
        {
            PlayerMoveState(!controlsEnabled);
        }

        // Input is read every frame, but applied only while controls are enabled.
        if (controlsEnabled)
        {
            //controls usage
            transform.Translate(new Vector3(rightLefts, 0, forwardBackward) * speed * Time.deltaTime);
            // The body turns only around its vertical axis while the camera pitches and rolls, so
            // the body stays upright. Mouse axes are already per-frame deltas and are not scaled
            // by deltaTime.
            transform.Rotate(0, lookY * lookSensitivity, 0);
            view.transform.Rotate(lookX * lookSensitivity, 0 , roll * rollSensitivity);

            // Holding jump calls TryJump every frame. Force keeps adding until the ray stops
            // reaching the ground.
            if (Input.GetAxis("Jump") > 0)
            {
                TryJump();
            }
        }
    }

    /// <summary>
    /// Instantiates local variables with input data.
    /// </summary>
    void UpdateInput()
    {
        rightLefts = Input.GetAxis("Horizontal");
        forwardBackward = Input.GetAxis("Vertical");
        // invertX of -1 flips mouse Y, since a positive X rotation tilts the camera down.
        lookX = Input.GetAxis("Mouse Y") * invertX;
        lookY = Input.GetAxis("Mouse X");
        // "Roll" must be defined in the Input Manager, or GetAxis throws.
        roll = Input.GetAxis("Roll");
        jump = Input.GetAxis("Jump");
    }

    /// <summary>
    /// Casts a ray down. If there is terrain underneath, the player jumps.
    /// </summary>
    void TryJump()
    {
        Debug.DrawRay(transform.position, Vector3.down, Color.red, 1.1f);
        // The 1.1 reach assumes the pivot sits about one unit above the floor. Any collider in the
        // default layers counts as ground.
        if (Physics.Raycast(transform.position, Vector3.down, 1.1f))
        {
            // AddForce uses ForceMode.Force here, so each call adds force for a single physics
            // step.
            rb.AddForce(0, jumpForce, 0);
        }
    }

    /// <summary>
    /// Unlocks and shows the cursor if false, otherwise, does the opposite.
    /// </summary>
    /// <param name="canMove">Whether the player character can move.</param>
    public void PlayerMoveState(bool canMove)
    {
        //if player controls are turned on
        if (canMove)
        {
            controlsEnabled = true;
            // A locked cursor keeps the mouse axes reporting while it stays hidden.
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
        }
        //if controls are turned off
        else
        {
            controlsEnabled = false;
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
        }
    }

    /// <summary>
    /// Rotates the player's camera to face a point in world space.
    /// </summary>
    /// <param name="target">The point in world space at which the camera should face.</param>
    public void PlayerLooksAt(Vector3 target)
    {
        // Only the camera child turns. Later mouse input continues from this orientation.
        view.transform.LookAt(target, Vector3.up);
    }
}
