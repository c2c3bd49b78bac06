/*
 * Drives a first-person rigidbody character. Update reads mouse and keybinds, tracks the
 * ground-pound window and caps falling speed. FixedUpdate applies movement forces and ticks a
 * decaying speed multiplier that feeds the HUD. MyInput sets the x/y axis fields and the jumping
 * flag that Movement consumes, and starts slides, ground-pounds and dashes, whose readiness flags
 * are re-armed later by Invoke callbacks. OnCollisionStay sets grounded from floor-angled
 * contacts, and a delayed StopGrounded clears it unless contact continues. Public static flags,
 * read once in Start, scale speed, jump, drag, gravity and slide friction, while the static
 * speedMult and speedAction are raised through the public CheckSpeedMult.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PathCreation;
using PrimeTween;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class PlayerMovement : MonoBehaviour
{
    [Header("Speed Manager")] 
    public float defaultSpeed = 1f;

    public float speedIncreaseRate = 0.1f;
    /// <summary>
    /// Seconds per decay step at multiplier 1 with slowdownTime 1; SpeedManager divides this by
    /// speedMult, so higher multipliers decay faster.
    /// </summary>
    public float timerDuration = 5f;
    /// <summary>
    /// Last multiplier seen rising. When speedMult exceeds it, SpeedManager restarts the decay
    /// timer and fires the speedup trigger. It is reset to defaultSpeed after each decay step, so
    /// the next gain counts as a rise.
    /// </summary>
    public float prevSpeed = 1f;
    /// <summary>
    /// Scales the decay interval; Start doubles it under speedTimeBuff and divides it by 1.5 under
    /// speedTimeDebuff.
    /// </summary>
    public float slowdownTime = 1f;
    /// <summary>
    /// Upper clamp for speedMult; Start shifts it by 0.5 up or down for speedMultBuff or
    /// speedMultDebuff.
    /// </summary>
    public float maxSpeedMultValue = 2f;
    
    
    private Animator m_runWalk_animator;
    private Animator m_camera_animator;
    public GameObject CameraAnim;
    public GameObject RunWalk;
    public GameObject JumpStump;
    public Transform playerCam;
    public Transform orientation;
    
    [SerializeField]
    private Camera m_mainCam;
    
    public float sensitivity = 70f;
    private float sensMultiplier = 1f;
    private float fovHold;
    private Rigidbody rb;

    private float xRotation;
    /// <summary>
    /// Multiplies the vertical mouse delta in Look, so a negative value flips pitch.
    /// </summary>
    public static int AxisDebuff = 1;
    public bool yaxis;


    [SerializeField]
    private float moveSpeed = 4500;
    [SerializeField]
    private float maxSpeed = 20;

    [SerializeField]
    private float counterMovement = 0.25f;

    /// <summary>
    /// Minimum per-axis relative speed before CounterMovement brakes that axis.
    /// </summary>
    private float threshold = 0.01f;
    [SerializeField]
    private float maxSlopeAngle = 35f;

    /// <summary>
    /// Local scale applied while sliding; StopCrouch restores the scale captured in Start.
    /// </summary>
    private Vector3 crouchScale = new Vector3(1.5f, 0.5f, 1);

    [SerializeField]
    private float slideForce = 400;
    
    [SerializeField]
    private float slideCounterMovement = 0.3f;

    private bool readyToJump = true;
    private bool readyToDash = true;
    private bool readyToCrouch = true;
    
    [SerializeField]
    private float jumpForce = 750f;
    [SerializeField]
    private float jumpCooldown = 0.2f;
    [SerializeField]
    private float dashCD = 0.59f;
    /// <summary>
    /// Jump multiplier; stumpReset holds it at 1.4 for about 0.55 s after a ground-pound landing.
    /// </summary>
    private float stumpMult = 1f;

    private Vector3 normalVector = Vector3.up;

    [HideInInspector]
    public bool grounded;

    public LayerMask whatIsGround;
    
    [SerializeField]
    private float speed = 15f;
    
    /// <summary>
    /// Mirrors readyToDash so it can be read without an instance; it is false from dash start until
    /// ResetDash runs.
    /// </summary>
    public static bool DashReset;
    public static bool moveSpeedBuff;
    public static bool moveSpeedDebuff;
    public static bool lowGravity;
    public static bool alwaysForwardDebuff;
    public static bool playerSmallDebuff;
    public static bool noDashDebuff;
    public static bool noJumpDebuff;
    public static bool noSlideDebuff;
    public static bool movingBackwards;
    public static bool longerSlide;
    public static bool switchSpeed;
    public static bool slippyMovement;
    public static bool speedTimeDebuff;
    public static bool speedTimeBuff;
    public static bool speedMultBuff;
    /// <summary>
    /// Copied from crouching at the end of MyInput; Movement reads it to drive the slide velocity
    /// and particles.
    /// </summary>
    public static bool Sliding;
    public static bool speedMultDebuff;
    public static bool jumpBuff;
    public static bool jumpDebuff;
    private bool speedMultIncreased;
    
    private Vector3 playerScale;
    private Vector3 dashDir;

    public GameObject m_SlideParticle;
    
    public GameObject playerPrefab;
    
    public GameObject StumpEffect;

    private bool canDoubleJump;

    /// <summary>
    /// x and y are the move axes that Movement consumes and may zero to cap speed; xinput and
    /// yinput keep the frame's axes and are used to detect standing still.
    /// </summary>
    private float x, y, xinput, yinput;
    /// <summary>
    /// Each key contributes 1, -1 or 0, so opposite keys cancel; for example, holding both left and
    /// right gives 0.
    /// </summary>
    private float up, down, left, right;
    private bool jumping, dash;
    [HideInInspector]
    public bool crouching;
    private Vector3 wallNormalVector;
    private Vector3 GravityD;
    
    private Collider playerCollider;
    /// <summary>
    /// Earliest Time.time at which another dash press is accepted.
    /// </summary>
    private float m_kickRateTimeStamp;
    
    [SerializeField]
    private GameObject Leg;
    
    [SerializeField]
    private GameObject doubleLeg;

    private AudioSource audioSrc;

    /// <summary>
    /// Height recorded while grounded; StumpCheck compares the current height against it to enable
    /// the ground-pound.
    /// </summary>
    private float playerGround;
    private float defGrav;
    /// <summary>
    /// Set by Falling to 9 when airborne and descending faster than fallSpeed, otherwise 1; it
    /// scales the extra downward force in Movement.
    /// </summary>
    private float gravityMultipler;

    [SerializeField]
    private bool canStump;

    private bool repeatSlowDown;
    [SerializeField]
    private float fallSpeed;
    [SerializeField]
    private float maxFallSpeed;
    
    
    public PathCreator path;

    private float distanceTraveled;
    /// <summary>
    /// Movement force factor, clamped to 1..2 in Movement. StopCrouch and ResetJump set it from
    /// current speed, and each speedBoostDeactivate run lowers it by 0.01.
    /// </summary>
    private float speedBoost;
    
    public bool grind;
    public bool stumping;
    public bool inStump;
    
    public bool dashVisActive;

    public bool afterStump;
    public static bool ground;
    
    private float currentSpeed;
    
    private float timer;
    
    public TextMeshProUGUI speedMultText;
    public Slider timeLeft;
    public Animator speed_animator;

    /// <summary>
    /// One-shot static boost: Movement adds it to speedBoost once, then zeroes it.
    /// </summary>
    public static float speedBoostValue = 0.5f;
    public static float maxSpeedMult = 1.2f;
    public static float speedMult = 1f;

    public GameObject speedStatus;

    private bool deltetionActive;
    public TextMeshProUGUI speedActionDisplay;
    /// <summary>
    /// Most recent first. SpeedManager shows the first three and removes the fourth entry on any
    /// physics step when more than three are held.
    /// </summary>
    public static List<string> speedAction = new List<string>();
    
    
    [HideInInspector]
    public bool coyote;
    private bool SpeedDisplayDisabled;
    public GameObject speedMultDisp;
    
    [SerializeField]
    private MoveCamera moveCamera;
    private Vector3 sliding_velocity;

    /// <summary>
    /// Horizontal speed set for the whole dash; at DASH_DURATION 0.1 s this nominally covers 120 ×
    /// 0.1 = 12 units.
    /// </summary>
    private const float DASH_SPEED = 120f;
    private const float DASH_DURATION = 0.1f;
    /// <summary>
    /// Countdown that starts at 0.05 s when a dash ends. While it is positive, MyInput zeroes the
    /// move axes and Update turns gravity off.
    /// </summary>
    private float dash_duration_kek;

    public ParticleSystem sliding_ps;
    
    private float desiredX;
    private bool cancellingGrounded;
    
    /// <summary>
    /// Find all your components and set necessary values and states
    /// </summary>
    private void Start()
    {
        rb = GetComponent<Rigidbody>();
        audioSrc = GetComponent<AudioSource>();
        playerScale = transform.localScale;
        playerCollider = GetComponent<Collider>();
        
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
        DashReset = true;

        m_runWalk_animator = RunWalk.GetComponent<Animator>();
        m_camera_animator = CameraAnim.GetComponent<Animator>();
        
        // speedMult is static, so it is reset here each time this component starts, along with the
        // decay timer.
        speedMult = defaultSpeed;
        timer = 0;

        // Buffs and debuffs modify the serialized values once. moveSpeedBuff wins over
        // moveSpeedDebuff because of the else-if, while the other pairs can both apply; for
        // example, jumpBuff and jumpDebuff together give 750 × 1.5 / 2 = 562.5.
        if (moveSpeedBuff)
        {
            maxSpeed *= maxSpeedMult;
        }
        else if (moveSpeedDebuff)
        {
            maxSpeed *= 0.85f;
        }
        
        if (speedTimeBuff)
        {
            slowdownTime *= 2;
        }
        if (speedTimeDebuff)
        {
            slowdownTime /= 1.5f;
        }
        
        if (speedMultBuff)
        {
            maxSpeedMultValue += 0.5f;
        }
        if (speedMultDebuff)
        {
            maxSpeedMultValue -= 0.5f;
        }
        
        if (jumpBuff)
        {
            jumpForce *= 1.5f;
        }
        if (jumpDebuff)
        {
            jumpForce /= 2f;
        }

        if (playerSmallDebuff)
        {
            playerPrefab.transform.localScale = new Vector3(.75f,.75f,.75f);
        }

        if (slippyMovement)
        {
            rb.drag = 1.5f;
        }
        else
        {
            rb.drag = 0.3f;
        }

        if (lowGravity)
        {
            // Physics.gravity is global in Unity, so this setting affects every rigidbody in the
            // scene, not just the player.
            Physics.gravity = new Vector3(0,-5f,0);
        }
        else
        {
            Physics.gravity = new Vector3(0,-25, 0);
        }
        defGrav = Physics.gravity.y;

        if (NextRoom.doubleLeg)
        {
            Leg.SetActive(false);
            doubleLeg.SetActive(true);
        }

        if (longerSlide)
        {
            // Halves the braking factor that CounterMovement applies during a slide.
            slideCounterMovement /= 2;
        }
    }

    private void Update()
    {
        // While paused or in the next-room menu, footstep audio stops and no look, input or
        // physics logic runs.
        if (pausemenu.GameIsPaused || NextRoom.IsInNextRoomMenu())
        {
            audioSrc.Stop();
            return;
        }
        if (!pausemenu.GameIsPaused)
        {
            Look();
            MyInput();
            StumpCheck();
            Falling();
            
            // Gravity stays off during the post-dash countdown, so the player does not drop the
            // moment the dash ends.
            if(dash_duration_kek > 0){ rb.useGravity = false; } else { rb.useGravity = true; };
            
            // Copies grounded into the static ground flag so it can be read without an instance.
            ground = grounded;
        }
        
        if (PlayerHealth.Health <= 0)
        {
            audioSrc.Stop();
        }
    }

    /// <summary>
    /// Runs each physics step after Movement. It advances the decay timer, lowers speedMult by 0.1
    /// per elapsed interval, clamps it, and updates the animator speed, text, scale, slider and
    /// action list.
    /// </summary>
    private void SpeedManager()
    {
        // The display is toggled only on transitions, tracked by SpeedDisplayDisabled, so
        // SetActive is not called every step.
        if (speedMult == 1 && SpeedDisplayDisabled == false) // insta desactivation
        {
            speedMultDisp.SetActive(false);
            SpeedDisplayDisabled = true;
        }
        else if (speedMult != 1 && SpeedDisplayDisabled == true)
        {
            speedMultDisp.SetActive(true);
            SpeedDisplayDisabled = false;
        }
        
        if (speedMult > prevSpeed)
        {
            speed_animator.SetTrigger("speedup");
            timer = 0f;
            prevSpeed = speedMult;
        }

        if (speedMult > defaultSpeed)
        {    
            timer += Time.fixedDeltaTime;

            // Worked example: with timerDuration 5, slowdownTime 1 and speedMult 1.5, a step comes
            // every 5 × 1 / 1.5 ≈ 3.33 s, each taking 0.1 off until the clamp holds the value at
            // 1.
            if (timer >= timerDuration * slowdownTime / speedMult)
            {
                speedMult -= 0.1f;
                prevSpeed = defaultSpeed;
                timer = 0f;
            }
        }
        
        speedMult = Mathf.Clamp(speedMult, 1f, maxSpeedMultValue);

        if (speedMult == 1f)
        {
            speed_animator.speed = 0f;
        }
        else
        {
            speed_animator.speed = speedMult;
        }

        if (speedMult == 2f)
        {
            speedMultText.color = Color.yellow;
        }
        else
        {
            speedMultText.color = Color.white;
        }
        
        // speedMult / 2 stays below 1 until the multiplier passes 2, so the status scale remains 1
        // up to that point; for example, 2.5 gives 1.25.
        float t = Mathf.Clamp(speedMult / 2, 1f, 2f);
        speedStatus.transform.localScale = new Vector3(t, t, t);
        
        

        float tempSpeedMult = speedMult;
        // Rounded to one decimal for display, so 1.4000001 shows as x1.4. The same rounded value
        // drives the slider, which drains from 1 toward 0 over one decay interval.
        tempSpeedMult = Mathf.Round(tempSpeedMult * 10) * 0.1f;
        speedMultText.text = "x" + tempSpeedMult;
        timeLeft.value = 1 - (timer / (timerDuration * slowdownTime / tempSpeedMult));

        // Missing entries stay null, and C# concatenation turns null into an empty string, so
        // unused rows render blank.
        string action = speedAction.Count > 0 ? "+ " + speedAction[0] : null;
        string action2 = speedAction.Count > 1 ? "+ " + speedAction[1] : null;
        string action3 = speedAction.Count > 2 ? "+ " + speedAction[2] : null;

        speedActionDisplay.text = action + " \n" + action2 + " \n" + action3;

        if (speedAction.Count > 3)
        {
            speedAction.RemoveAt(3);
        }

        // Once the multiplier has fully decayed to 1, the action history is cleared.
        if (speedMult == 1)
        {
            if (action != null)
            {
                speedAction.Clear();
            }
        }
        
    }
    /// <summary>
    /// Physics work runs here: Movement applies forces first, then SpeedManager advances the decay
    /// timer by fixedDeltaTime.
    /// </summary>
    private void FixedUpdate()
    {
        if (pausemenu.GameIsPaused || NextRoom.IsInNextRoomMenu())
        {
            audioSrc.Stop();
            return;
        }
        Movement();
        SpeedManager();
    }

    /// <summary>
    /// Find user input. Should put this in its own class but im lazy
    /// </summary>
    private void MyInput()
    {
        up = (Input.GetKey(KeybindManager.Instance.Keybinds["UP"]) ? 1 : 0);
        down = (Input.GetKey(KeybindManager.Instance.Keybinds["DOWN"]) ? -1 : 0);
        left = (Input.GetKey(KeybindManager.Instance.Keybinds["LEFT"]) ? -1 : 0);
        right = (Input.GetKey(KeybindManager.Instance.Keybinds["RIGHT"]) ? 1 : 0);
        
        xinput = left + right;
        yinput = up + down;
        
        // During the post-dash countdown the axes are zeroed before being copied to x and y. The
        // countdown is reduced by frame time and floored at 0.
        if (dash_duration_kek > 0f)
        {
            xinput = 0f;
            yinput = 0f;
        }
        dash_duration_kek -= Time.deltaTime;
        if (dash_duration_kek <= 0)
        {
            dash_duration_kek = 0;
        }
        
        x = xinput;
        y = yinput;
        
        // Jump is read as held, not as pressed, so Movement jumps again whenever readyToJump
        // returns while the key stays down.
        jumping = Input.GetKey(KeybindManager.Instance.Keybinds["JUMP"]) || Input.GetKey(KeyCode.KeypadEnter);
        
        // Forces forward input unless PlayerHealth.infHp is set. Both the raw and working axes are
        // overridden, so the player never counts as idle.
        if (alwaysForwardDebuff == true && PlayerHealth.infHp == false)
        {
            yinput = 1;
            y = 1;
        }

        if (jumping == true)
        {
            grind = false;
        }

        // A slide starts only when jump is not held; StartCrouch then chooses between a slide and
        // a ground-pound.
        if (Input.GetKeyDown(KeybindManager.Instance.Keybinds["SLIDE"]) || Input.GetKeyDown(KeyCode.LeftAlt))
        {
            if (jumping == false)
            {
                StartCrouch(new Vector3(left + right, 0, up + down));
            }
        }

        if (Input.GetKeyUp(KeybindManager.Instance.Keybinds["SLIDE"]) || Input.GetKeyUp(KeyCode.LeftAlt))
        {
            StopCrouch();
        }

        if (Input.GetKeyDown(KeybindManager.Instance.Keybinds["DASH"]) || Input.GetKeyDown(KeyCode.LeftShift))
        {
            // The timestamp gates presses by dashCD. DASH also checks readyToDash, which crouching
            // holds false until ResetCrouch or StopCrouch runs.
            if (Time.time > m_kickRateTimeStamp)
            {
                StartCoroutine(DASH(new Vector3(left + right, 0, up + down), playerCam.forward));
                m_kickRateTimeStamp = Time.time + dashCD;
            }
        }

        Sliding = crouching;
    }

    /// <summary>
    /// Adds 0.2 to speedMult and records the action at the front of the list. A second consecutive
    /// call with the same name is ignored while the multiplier is above 1, unless the name is
    /// HEADSHOT.
    /// </summary>
    public void CheckSpeedMult(string name)
    {
        bool Condition = true;
        if (speedAction.Count > 0 && name == speedAction[0] && name != "HEADSHOT" && speedMult != 1f)
        {
            Condition = false;
        }
        
        if (Condition == true)
        {
            SoundManager.PlaySound("mult", 1, true);
            speedAction.Insert(0, name);
            speedMult += 0.2f;
        }
    }

    /// <summary>
    /// With no movement key held, the dash follows the camera forward flattened onto the horizontal
    /// plane. With keys held, the key vector is turned into world space through FPSViewCamera.
    /// Velocity is forced to 120 along that direction for 0.1 s and then zeroed, and readiness
    /// returns after dashCD.
    /// </summary>
    private IEnumerator DASH(Vector3 input, Vector3 dir)
    {
        if (readyToDash)
        {
            afterStump = false;
            PlayerHealth.Moving_WIP = true;
            dash = true;
            readyToDash = false;
            DashReset = false;
            SoundManager.PlaySound("dash", 1, true);
            var particle = Instantiate(m_SlideParticle, playerCam.transform.position, Quaternion.identity);
            Destroy(particle, 0.2f);
            dir.y = 0f;
            dir.Normalize();
            if (input.sqrMagnitude > 0f)
            {
                dir = FPSViewCamera.GetTransform().TransformDirection(input);
                dir.y = 0f;
                dir.Normalize();
            }

            Vector3 dash_velocity = dir * DASH_SPEED;
            rb.velocity = dash_velocity;
            yield return new WaitForSeconds(DASH_DURATION);
            // Starts the short no-input, no-gravity window handled by MyInput and Update.
            dash_duration_kek = 0.05f;
            rb.velocity = Vector3.zero;
            dash = false;
            Invoke(nameof(ResetDash), dashCD);
        }
    }

    private void ResetDash()
    {
        readyToDash = true;
        
        DashReset = readyToDash;
    }

    /// <summary>
    /// Two branches. When canStump is false it starts a slide; when canStump is true and no
    /// ground-pound is in progress, it launches a downward ground-pound. Both wait on
    /// readyToCrouch, which ResetCrouch re-arms.
    /// </summary>
    private void StartCrouch(Vector3 input)
    {
        if (readyToCrouch && !canStump)
        {
            PlayerHealth.Moving_WIP = true;
            afterStump = false;
            inStump = false;
            readyToCrouch = false;
            readyToDash = false;
            Invoke(nameof(ResetCrouch), jumpCooldown);
            
            m_camera_animator.SetTrigger("Slide");

            SoundManager.PlaySound("SlideSound", 1, true);
            transform.localScale = crouchScale;
            // Lowers the transform 1.25 units along with the smaller crouch scale; StopCrouch
            // raises it by 0.5.
            transform.position = new Vector3(transform.position.x, transform.position.y - 1.25f, transform.position.z);

            var currentRigidbodyVelocity = rb.velocity.magnitude;
            // Entry speed bonus is speed / 23 clamped to 1..1.35; for example, 27.6 units/s gives
            // 1.2, and anything under 23 gives 1.
            var playerSpeedCoef = Mathf.Clamp(currentRigidbodyVelocity / 23f,1f, 1.35f);
            
            moveCamera.SetCrouchOffset();

            Vector3 directionForStrafeSlide = orientation.transform.forward;
            
            if (input.sqrMagnitude > 0f)
            {
                directionForStrafeSlide = FPSViewCamera.GetTransform().TransformDirection(input);
                directionForStrafeSlide.y = 0f;
                directionForStrafeSlide.Normalize();
            }
            
            // Slide velocity is fixed at entry. For example, slideForce 400, speedMult 1 and
            // coefficient 1.2 give a horizontal speed of 480, which Movement reapplies while
            // Sliding is set.
            sliding_velocity = directionForStrafeSlide * slideForce * speedMult * playerSpeedCoef;
            
            audioSrc.Stop();

            crouching = true;
            return;
        }
        
        if (readyToCrouch && canStump && !inStump)
        {
            Debug.Log("STUMP() STUMP() STUMP()");
            stumping = true;
            inStump = true;
            PlayerHealth.Moving_WIP = true;
            CameraShake.shouldShake = true;
            Invoke(nameof(ResetCrouch), jumpCooldown / 2);

            var LookRot = Quaternion.LookRotation(rb.velocity, Vector3.forward);

            var particle = Instantiate(m_SlideParticle, playerCam.transform.position, LookRot);
            Destroy(particle, 0.3f);
            // Sets a straight-down velocity of slideForce × 300, which is 120000 with slideForce
            // 400; Falling then clamps it to maxFallSpeed.
            rb.velocity = new Vector3(0,-1,0) * slideForce * 300;

            audioSrc.Stop();
        }
    }

    /// <summary>
    /// Lets outside callers end a slide only when one is active, since StopCrouch always rescales
    /// and moves the body.
    /// </summary>
    public void ForceStopCrouch()
    {
        if (crouching)
        {
            StopCrouch();
        }
    }
    
    private void StopCrouch()
    {
        moveCamera.SetWalkingOffset();
        
        // Slide exit speed becomes a boost of speed / 22 clamped to 1..1.5; for example, 33
        // units/s gives 1.5.
        speedBoost = Mathf.Clamp(rb.velocity.magnitude / 22, 1f, 1.5f);
        m_camera_animator.Play("Idle");
        readyToDash = true;
        
        
        crouching = false;
        transform.localScale = playerScale;
        transform.position = new Vector3(transform.position.x, transform.position.y + .5f, transform.position.z);
    }

    /// <summary>
    /// Lowers speedBoost by 0.01, then blocks another run for 0.03 s through repeatSlowDown, so the
    /// boost bleeds off at roughly 0.33 per second.
    /// </summary>
    private IEnumerator speedBoostDeactivate()
    {
        repeatSlowDown = true;
        speedBoost -= 0.01f;
        yield return new WaitForSeconds(0.03f);
        repeatSlowDown = false;
    }
    
    private void Movement()
    {
        
        
        //Extra gravity
        rb.AddForce(Vector3.down * Time.deltaTime * 800 * gravityMultipler);

        // mag holds the velocity split into the look's rightward (x) and forward (y) components.
        Vector2 mag = FindVelRelativeToLook();
        mag = AdjustVelocityToSlope(mag);

        float xMag = mag.x, yMag = mag.y;

        // speedBoostValue is consumed once, then speedBoost is clamped to 1..2.
        speedBoost += speedBoostValue;
        speedBoostValue = 0;

        speedBoost = Mathf.Clamp(speedBoost, 1f, 2f);
        
        // repeatSlowDown keeps a new decay coroutine from starting until the previous one's wait
        // ends.
        if (speedBoost > 1f && repeatSlowDown == false)
        {
            StartCoroutine("speedBoostDeactivate");
        }

        if (speedBoost < 1f)
        {
            speedBoost = 1f;
        }
        
        
        //Counteract sliding and sloppy movement
        CounterMovement(x, y, mag);
        
        //If holding jump && ready to jump, then jump
        if (readyToJump)
            if (jumping == true)
                Jump();

        //Set max speed
        float maxSpeed = this.maxSpeed;
        
        // A grounded slide with jump ready only gets extra downward force. It skips the speed cap,
        // the input forces and the slide velocity step below, so the slide vector is reapplied
        // only when airborne or while the jump cooldown runs.
        if (crouching && grounded && readyToJump)
        {
            rb.AddForce(Vector3.down * Time.deltaTime * 3000);
            return;
        }

        //If speed is larger than maxspeed, cancel out the input so you don't go over max speed
        if (x > 0 && xMag > maxSpeed) x = 0;
        // Each axis is capped separately. With maxSpeed 20 and 22 units/s to the right, holding
        // right zeroes x, while holding left still applies force.
        if (x < 0 && xMag < -maxSpeed) x = 0;
        if (y > 0 && yMag > maxSpeed) y = 0;
        if (y < 0 && yMag < -maxSpeed) y = 0;

        //Apply forces to move player

        float accXDown = 1.5f;
        float accXRight = 1.3f;
        
        if (grounded == false)
        {
            // The two factors multiply: grounded gives 1.5 × 1.3 = 1.95 and airborne gives 0.8 ×
            // 0.8 = 0.64; a grounded slide sets accXRight to 0, which removes input force.
            accXDown = .8f;
            accXRight = .8f;
        }
        
        if (grounded && crouching && !stumping)
        {
            accXRight = 0f;
        }

        // ForceMode.Acceleration ignores mass. For example, moveSpeed 4500 with both multipliers
        // at 1 and a 0.02 s step on the ground gives 4500 × 0.02 × 1.95 = 175.5 units/s² forward.
        rb.AddForce(orientation.transform.forward * y * moveSpeed * speedBoost * speedMult * Time.deltaTime * accXDown * accXRight, ForceMode.Acceleration);
        rb.AddForce(orientation.transform.right * x * moveSpeed * speedBoost * speedMult * Time.deltaTime * accXDown * accXRight, ForceMode.Acceleration);

        // With no raw input on the ground and no slide, dash or jump, velocity is zeroed, so the
        // player stops at once instead of drifting.
        if (xinput == 0 && yinput == 0 && grounded && crouching == false && dash == false && jumping == false)
        {
            rb.velocity = Vector3.zero;
        }
        

        if (xinput != 0 || yinput != 0)
        {
            if (grounded && !crouching)
            {
                float animatorRunSpeed = m_runWalk_animator.GetFloat("RunSpeed");
                // RunSpeed eases toward 1 at 5 per second, reaching full run in 0.2 s from 0;
                // IdleAnim eases it back toward 0.
                animatorRunSpeed = Mathf.MoveTowards(animatorRunSpeed, 1f, Time.deltaTime * 5);
                m_runWalk_animator.SetFloat("RunSpeed", animatorRunSpeed);

                if (m_camera_animator.GetCurrentAnimatorStateInfo(0).IsName("Idle") && m_camera_animator.GetBool("Slide") == false)
                {
                    m_camera_animator.Play("Run");
                }

                if (audioSrc.isPlaying == false)
                {
                    audioSrc.Play();
                }
            }
            else
            {
                IdleAnim();
            }
        }
        else
        {
            IdleAnim();
        }

        if (Sliding == true)
        {
            if (sliding_ps.isPlaying == false)
            {
                sliding_ps.Play();
            }
            
            // Only vertical velocity is kept from physics; horizontal velocity is forced to the
            // slide vector on each step that reaches here.
            rb.velocity = new Vector3(sliding_velocity.x, rb.velocity.y, sliding_velocity.z);
        }
        else
        {
            if (sliding_ps.isPlaying == true)
            {
                sliding_ps.Stop();
            }
        }

    }
    
    /// <summary>
    /// Winds down the run blend, returns the camera from Run to Idle unless Slide is flagged, and
    /// stops footsteps. Moving_WIP is cleared only when standing on the ground without sliding or
    /// dashing.
    /// </summary>
    private void IdleAnim()
    {
        float animatorRunSpeed = m_runWalk_animator.GetFloat("RunSpeed");
        animatorRunSpeed = Mathf.MoveTowards(animatorRunSpeed, 0f, Time.deltaTime * 5);
        m_runWalk_animator.SetFloat("RunSpeed", animatorRunSpeed);

        if (m_camera_animator.GetCurrentAnimatorStateInfo(0).IsName("Run") && m_camera_animator.GetBool("Slide") == false)
        {
            m_camera_animator.Play("Idle");
        }

        audioSrc.Stop();

        if (grounded && !crouching && !dash)
        {
            PlayerHealth.Moving_WIP = false;
            rb.useGravity = true;
        }
    }

    private void Falling()
    {
        // fallSpeed and maxFallSpeed are compared with rb.velocity.y. Descending faster than
        // fallSpeed multiplies the extra gravity in Movement by 9, and vertical velocity is never
        // allowed below maxFallSpeed.
        if (grounded == false && rb.velocity.y < fallSpeed)
        {
            gravityMultipler = 9f;
        }
        else
        {
            gravityMultipler = 1;
        }
        
        if (rb.velocity.y < maxFallSpeed) rb.velocity = new Vector3(rb.velocity.x, maxFallSpeed, rb.velocity.z);
    }
    
    private void Jump()
    {
        // Allowed when grounded, or when the public coyote flag is set; coyote is cleared here, so
        // it grants one jump.
        if ((grounded && readyToJump) || (readyToJump && coyote))
        {
            coyote = false;
            PlayerHealth.Moving_WIP = true;
            afterStump = false;
            readyToJump = false;
            m_camera_animator.SetTrigger("Jump");

            SoundManager.PlaySound("LandSound", 1, true);
            
            var currentRigidbodyVelocity = rb.velocity.magnitude;
            // The coefficient is speed / 25 clamped to 1..1.4. Vertical velocity becomes jumpForce
            // × 5.5 × coefficient × stumpMult; for example, 750 × 5.5 × 1 × 1.4 = 5775 just after
            // a ground-pound landing.
            var playerSpeedCoef = Mathf.Clamp(currentRigidbodyVelocity / 25f,1f, 1.4f);

            rb.velocity = new Vector3(rb.velocity.x, jumpForce * 5.5f * playerSpeedCoef * stumpMult, rb.velocity.z);
            rb.AddForce(orientation.transform.forward * jumpForce * playerSpeedCoef * stumpMult);

            Vector3 vel = rb.velocity;
            // If the resulting vertical velocity is below 0.5, horizontal speed is halved and
            // vertical speed is zeroed.
            if (rb.velocity.y < 0.5f)
            {
                rb.velocity = new Vector3(vel.x / 2, 0, vel.z / 2);
            }
            else if (rb.velocity.y > 0) rb.velocity = new Vector3(vel.x, vel.y, vel.z);
            rb.velocity.Normalize();
            
            // readyToJump returns after jumpCooldown through ResetJump, which also turns current
            // speed into speedBoost.
            Invoke(nameof(ResetJump), jumpCooldown);
        }
    }

    private void ResetJump()
    {
        // Same formula as StopCrouch: speed / 22 clamped to 1..1.5.
        speedBoost = Mathf.Clamp(rb.velocity.magnitude / 22, 1f, 1.5f);
        canDoubleJump = true;
        readyToJump = true;
    }

    /// <summary>
    /// Re-arms dash, crouch and the ground-pound. It is scheduled jumpCooldown after a slide starts
    /// and half that after a ground-pound starts.
    /// </summary>
    private void ResetCrouch()
    {
        readyToDash = true;
        
        readyToCrouch = true;
        inStump = false;
    }

    /// <summary>
    /// Handle camera movement
    /// </summary>
    private void Look()
    {
        // Mouse delta is scaled by the constant fixed step, so each mouse unit turns the view by
        // the same angle at any frame rate; with sensitivity 70 and a 0.02 s step, that is 1.4
        // degrees per unit.
        float mouseX = Input.GetAxis("Mouse X") * sensitivity * Time.fixedDeltaTime * sensMultiplier;
        float mouseY = Input.GetAxis("Mouse Y") * sensitivity * Time.fixedDeltaTime * sensMultiplier;

        Vector3 euPos = playerCam.transform.localRotation.eulerAngles;
        // Yaw builds on the camera's current local yaw, while pitch accumulates in xRotation and
        // is clamped just short of straight up or down.
        desiredX = euPos.y + mouseX;
        
        // yaxis flips the pitch direction.
        if (yaxis == true)
        {
            xRotation += (mouseY * AxisDebuff);
        }
        else
        {
            xRotation -= (mouseY * AxisDebuff);
        }
        

        //Clamp the X rotation
        xRotation = Mathf.Clamp(xRotation, -89.9f, 89.9f);
        
        playerCam.transform.localRotation = Quaternion.Euler(xRotation, desiredX, 0);
        
        // Orientation receives only yaw, so the forward and right vectors used for movement forces
        // stay horizontal.
        orientation.transform.localRotation = Quaternion.Euler(0, desiredX, 0);

    }

    /// <summary>
    /// Applies braking only on the ground and not while jumping or dashing.
    /// </summary>
    private void CounterMovement(float x, float y, Vector2 mag)
    {
        if (!grounded || jumping || dash) return;
        
        if (crouching && !stumping)
        {
            // During a slide, the brake has constant size opposite the velocity: moveSpeed × dt ×
            // slideCounterMovement, which is 4500 × 0.02 × 0.3 = 27 per step; longerSlide halves
            // it.
            rb.AddForce(moveSpeed * Time.deltaTime * -rb.velocity.normalized * slideCounterMovement);
            return;
        }

        //Counter movement
        if (Math.Abs(mag.x) > threshold && Math.Abs(x) < 0.05f || (mag.x < -threshold && x > 0) || (mag.x > threshold && x < 0))
        {
            // An axis is braked when it moves above threshold with no input on that axis, or moves
            // against its input; the force is proportional to that axis's speed.
            rb.AddForce(moveSpeed * orientation.transform.right * Time.deltaTime * -mag.x * counterMovement);
        }
        if (Math.Abs(mag.y) > threshold && Math.Abs(y) < 0.05f || (mag.y < -threshold && y > 0) || (mag.y > threshold && y < 0))
        {
            rb.AddForce(moveSpeed * orientation.transform.forward * Time.deltaTime * -mag.y * counterMovement);
        }

        //Limit diagonal running. This will also cause a full stop if sliding fast and un-crouching, so not optimal.
        if (Mathf.Sqrt((Mathf.Pow(rb.velocity.x, 2) + Mathf.Pow(rb.velocity.z, 2))) > maxSpeed)
        {
            // Horizontal speed above maxSpeed is scaled down by normalizing the whole velocity to
            // maxSpeed and then restoring vertical speed; for example, (30, 0, 40) with maxSpeed
            // 20 becomes (12, 0, 16).
            float fallspeed = rb.velocity.y;
            Vector3 n = rb.velocity.normalized * maxSpeed;
            rb.velocity = new Vector3(n.x, fallspeed, n.z);
        }
    }
    
    /// <summary>
    /// Find the velocity relative to where the player is looking
    /// Useful for vectors calculations regarding movement and limiting movement
    /// </summary>
    /// <returns></returns>
    
    public Vector2 FindVelRelativeToLook()
    {
        // u is the signed angle from look yaw to movement heading. yMag is |v| cos u (forward
        // speed) and xMag is |v| sin u (rightward speed), where |v| includes vertical speed. For
        // example, facing 0° while moving 10 toward +x gives u = 90, so yMag ≈ 0 and xMag = 10.
        float lookAngle = orientation.transform.eulerAngles.y;
        float moveAngle = Mathf.Atan2(rb.velocity.x, rb.velocity.z) * Mathf.Rad2Deg;

        float u = Mathf.DeltaAngle(lookAngle, moveAngle);
        float v = 90 - u;

        float magnitue = rb.velocity.magnitude;
        float yMag = magnitue * Mathf.Cos(u * Mathf.Deg2Rad);
        float xMag = magnitue * Mathf.Cos(v * Mathf.Deg2Rad);
        
        return new Vector2(xMag, yMag);
    }
    
    // SLOPE MOVEMENT

    private Vector3 AdjustVelocityToSlope(Vector3 velocity)
    {
        // Casts 0.2 units down from the transform origin. On a hit, the vector is rotated from
        // world up to the surface normal, and the rotated vector is used only if it points
        // downward.
        var ray = new Ray(transform.position, Vector3.down);
        if (Physics.Raycast(ray, out RaycastHit hit, 0.2f))
        {
            var slopeRotation = Quaternion.FromToRotation(Vector3.up, hit.normal);
            var adjustedVelocity = slopeRotation * velocity;

            if (adjustedVelocity.y < 0)
            {
                return adjustedVelocity;
            }
        }

        return velocity;
    }
    
    /// <summary>
    /// A contact counts as floor when its normal lies within maxSlopeAngle of up; with the default
    /// 35°, a 30° normal passes and a 40° normal does not.
    /// </summary>
    private bool IsFloor(Vector3 v) {
        float angle = Vector3.Angle(Vector3.up, v);
        return angle < maxSlopeAngle;
    }
    
    /// <summary>
    /// Handle ground detection
    /// </summary>
    private void OnCollisionStay(Collision other)
    {
        //Make sure we are only checking for walkable layers
        int layer = other.gameObject.layer;
        // OR-ing the layer bit into the mask leaves it unchanged only when that layer is already
        // in whatIsGround, so contacts on other layers return here.
        if (whatIsGround != (whatIsGround | (1 << layer))) return;

        //Iterate through every collision in a physics update
        for (int i = 0; i < other.contactCount; i++)
        {
            Vector3 normal = other.contacts[i].normal;
            //FLOOR
            if (IsFloor(normal))
            {
                // Any floor contact sets grounded, cancels the pending StopGrounded and records
                // the contact normal.
                grounded = true;
                cancellingGrounded = false;
                normalVector = normal;
                CancelInvoke(nameof(StopGrounded));
            }
        }

        //Invoke ground/wall cancel, since we can't check normals with CollisionExit
        float delay = 3f;
        if (!cancellingGrounded)
        {
            cancellingGrounded = true;
            // Without further floor contacts, grounded clears after three frames' worth of time;
            // each stay callback with a floor contact cancels the pending clear and schedules a
            // new one.
            Invoke(nameof(StopGrounded), Time.deltaTime * delay);
        }
    }

    private void StopGrounded()
    {
        audioSrc.Stop();
        grounded = false;
    }

    /// <summary>
    /// While grounded, it records the ground height and disables the ground-pound; if a
    /// ground-pound was in progress, it plays the landing effects and starts the stumpReset window.
    /// In the air, the ground-pound becomes available once the player is more than 2 units above
    /// that height.
    /// </summary>
    private void StumpCheck()
    {
        if (grounded == true)
        {
            playerGround = rb.transform.position.y;
            canStump = false;
            
            if (stumping == true)
            {
                JumpStump.SetActive(true);
                var particle = Instantiate(StumpEffect, transform.position, Quaternion.identity);
                Destroy(particle, 0.5f);
                StartCoroutine("stumpReset");
                SoundManager.PlaySound("drop", 1, true);
                stumping = false;
            }
        }
        else if (grounded == false)
        {
            float yDiff = rb.transform.position.y - playerGround;
            canStump = yDiff > 2 ? true : false;
        }
    }

    /// <summary>
    /// Timeline after a ground-pound landing: afterStump is set and stumpMult becomes 1.4 at once,
    /// JumpStump turns off at 0.5 s, stumpMult returns to 1 at 0.55 s, and afterStump clears at
    /// 1.05 s.
    /// </summary>
    private IEnumerator stumpReset()
    {
        afterStump = true;
        stumpMult = 1.4f;
        yield return new WaitForSeconds(0.5f);
        JumpStump.SetActive(false);
        yield return new WaitForSeconds(0.05f);
        stumpMult = 1;
        yield return new WaitForSeconds(0.5f);
        afterStump = false;
    }
}
