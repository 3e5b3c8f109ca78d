/*
 * Moves the ship between three lanes at x = -5, 0 and 5, driven by keyboard Horizontal presses or
 * by TouchLeft and TouchRight. Both input paths set a direction and call DirectionControl. That
 * method steps the lane index and starts a dash coroutine, which tilts the ship, plays the first
 * AudioSource on this object and moves toward the new lane at the shared manoeuvre speed. The
 * dashing flags block a dash in the opposite direction while another dash is under way.
 */
using System.Collections;
using UnityEngine;

public class MoveSideways : MonoBehaviour
{
    public static MoveSideways instance { get; private set; }
    void Awake()
    {
        instance = this;
        soundFX = GetComponents<AudioSource>();
    }

    float moveSpeed;
    private float dodgeDistance = 5;
    /// <summary>
    /// Lane index from -1 to 1; the target x is this times dodgeDistance, so lane -1 sits at x =
    /// -5.
    /// </summary>
    private int currentMovement = 0;
    private bool dashingLeft = false;
    private bool dashingRight = false;
    private float directionPressed;
    private AudioSource [] soundFX;

    void Update()
    {
        if (Input.GetButtonDown("Horizontal")) //keyboard input
        {
            directionPressed = Input.GetAxisRaw("Horizontal");
            DirectionControl();
        }
    }

    void Start()
    {
        moveSpeed = GlobalSpeeds.instance.shipManoeuvreSpeed;

        // When dodge sound is off, the source is muted rather than removed, so the dash coroutines
        // can still call Play on it.
        if(!GSettings.instance.dodgeSoundFX)
        {
            soundFX[0].volume = 0f;
        }
    }

    public void DirectionControl() //read the direction that was pressed and check the ship position is not already in this line, if it isn't then it will try to move it there
    {
        // A lane index above -1 means a left move is only allowed from lane 0 or lane 1.
        if (currentMovement > -1 && directionPressed == -1)
        {
            if (transform.position.x != -dodgeDistance)
            {
                if (dashingRight == false)
                {
                    directionPressed = 0;
                    currentMovement--;
                    // If a left dash is already running, only the lane index changes. That
                    // coroutine reads currentMovement each frame, so a press from lane 1 during
                    // the dash carries it on past 0 to -1.
                    if (dashingLeft == false)
                    {
                        transform.rotation = new Quaternion(0, 0, 0.1f, 1);
                        StartCoroutine(DashLeft());
                    }
                }
            }
        }

        if (currentMovement < 1 && directionPressed == 1)
        {
            if (transform.position.x != dodgeDistance )
            {
                if (dashingLeft == false)
                {
                    directionPressed = 0;
                    currentMovement++;
                    if (dashingRight == false)
                    {
                        transform.rotation = new Quaternion(0, 0, -0.1f, 1);
                        StartCoroutine(DashRight());
                    }
                }
            }
        }
    }
   
    public IEnumerator DashLeft()
    {
        soundFX[0].Play();
        dashingLeft = true;

        // MoveTowards never overshoots, so x lands exactly on the target and the loop ends.
        // Rotation is then reset and the flag cleared.
        while (transform.position.x > currentMovement * dodgeDistance)
        { 
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(currentMovement * dodgeDistance, transform.position.y, transform.position.z), moveSpeed * Time.deltaTime);
            yield return null;
        }

        transform.rotation = new Quaternion(0, 0, 0, 1);
        dashingLeft = false;
    }

    public IEnumerator DashRight()
    {
        soundFX[0].Play();
        dashingRight = true;

        while (transform.position.x < currentMovement * dodgeDistance)
        {
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(currentMovement * dodgeDistance, transform.position.y, transform.position.z), moveSpeed * Time.deltaTime);
            yield return null;
        }

        transform.rotation = new Quaternion(0, 0, 0, 1);
        dashingRight = false;
    }

    /// <summary>
    /// The touch entry points set the same -1 or 1 value that the keyboard axis gives and reuse
    /// DirectionControl.
    /// </summary>
    public void TouchLeft()
    {
        directionPressed = -1;
        DirectionControl();
    }

    public void TouchRight()
    {
        directionPressed = 1;
        DirectionControl();
    }
}
