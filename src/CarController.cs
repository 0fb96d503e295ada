/*
 * Drives a 2D physics car through a run. A start coroutine resets the boosters, waits, starts the
 * wheel motors with a short nitro, and half a second later unfreezes rotation and clears the
 * magnet, nitro and spark boosts. Each physics step checks ground contact, then sets horizontal
 * velocity by mode (anti-jump, explosive jump or normal) and applies rotation torque. Each frame
 * reads swipes and tilt (up jumps, down slams, right plays the wiper), detects a half-turn flip
 * and publishes distance. The grounded, jump and anti-jump flags are linked: landing clears both
 * jump flags, which unfreezes rotation, and switches the air timer.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

public class CarController : MonoBehaviour
{
    /// <summary>
    /// Impulse vectors: a jump adds 27 upward, an explosive jump 50, and an anti-jump subtracts 100
    /// or 180 depending on height above ground.
    /// </summary>
    [Tooltip("Input")]
    private Vector2 jumpForce = new Vector2(0, 27);
    private Vector2 explosiveForce = new Vector2(0, 50);
    private Vector2 antiJumpForce = new Vector2(0, 180);
    private Vector2 antiJumpMinForce = new Vector2(0, 100);
    public Weapon weapon;
    public Spark spark;
    public GameObject coinAnim;
    [Tooltip("Default speed of the car")]
    private float defaultSpeed = 10f;
    /// <summary>
    /// Ground speeds for normal driving and nitro; velNitro also serves as the ground raycast
    /// length, the upper clamp on vertical speed and the circular-stunt motor speed.
    /// </summary>
    public const float vel = 23;
    public const float velNitro = 30;
    internal bool gameStarted;
    internal bool canShowLandingText;
    [Tooltip("Vairables for touch controls")]
    private Vector2 initialPos = Vector2.zero;
    /// <summary>
    /// Compared with screen-pixel deltas, so almost any finger or mouse movement beyond 0.3 pixels
    /// counts as a swipe.
    /// </summary>
    private float DragDistance = 0.3f;
    [Tooltip("X, Y force applied to the body on Rotation")]
    public float frontForce = 15f;
    public float backForce = 15f;
    public float rotationAdder = 10f;
    [Tooltip("Wheel and body colliders to check grounded state")]
    public WheelJoint2D backWheel;
    public WheelJoint2D frontWheel;
    public Rigidbody2D rb;
    [Tooltip("Z distance for the given raycast.")]
    private float _hitDistance;
    float rotation;
    float speed;
    /// <summary>
    /// Returns 0 while grounded, so the "greater than 5" flip and landing checks fail on the ground
    /// and an anti-jump from the ground would use the smaller force.
    /// </summary>
    public float hitDistance
    {
        get
        {
            return IsGrounded ? 0 : _hitDistance;
        }
        set
        {
            _hitDistance = value;
        }
    }
    internal BoxCollider2D bodyCollider;
    [Tooltip("Motor of the wheels")]
    JointMotor2D motor;
    #region Other Game Objects
    public GameObject boostObj;
    private bool _magnetActive;
    #endregion
    private int currentNitroDur;
    private bool _nitroActive;
    private bool _sparkActive;
    internal bool alreadyFlipped;
    const float xAcc = 10f;

    internal void StartTheGame()
    {
        StartCoroutine(StartGameRoutine());
    }

    /// <summary>
    /// Resets all the values
    /// </summary>
    void ResetValues()
    {
        rb.freezeRotation = true;
        MagnetActive = false;
        // Resets the first three boost timers, which GameManager exposes as fuel, nitro and spark.
        for (int i = 0; i < 3; i++)
        {
            GameManager.Instance.boostTimers[i].ResetTheTimer();
        }
        GameManager.Instance.airTimer.StartStopTimer(false);
        weapon.gameObject.SetActive(GameManager.carFire);
        GameManager.Instance.Distance = 0;
    }
    IEnumerator StartGameRoutine()
    {
        ResetValues();
        // The car sits three seconds with frozen rotation before motors start, then rotation stays
        // frozen another half second.
        yield return new WaitForSeconds(3);
        Intialize();
        yield return new WaitForSeconds(0.5f);
        rb.freezeRotation = false;
        GameManager.Instance.fuelTime.RunTimer(0);
        // Clearing nitro here hides boostObj, ending the two-second mini nitro that Intialize
        // equipped.
        MagnetActive = NitroActive = SparkActive = false;
    }

    /// <summary>
    /// Sets the main variables required to start the game
    /// </summary>
    private void Intialize()
    {
        // Lowers the center of mass two units below the body's origin.
        rb.centerOfMass = Vector2.down * 2;
        SetSpeed(defaultSpeed);
        gameStarted = true;
        EquipNitro(true);
    }

    /// <summary>
    /// Sets the wheels velocity
    /// </summary>
    /// <param name="s"></param>
    private void SetSpeed(float s)
    {
        speed = s;
        // Motor speed is scaled by 100 and negated, e.g. speed 10 gives -1000, with torque capped
        // at 5; both wheels share the same motor.
        motor = new JointMotor2D()
        {
            motorSpeed = -speed * 100,
            maxMotorTorque = 5,
        };
        backWheel.motor = motor;
        frontWheel.motor = motor;
    }
    internal bool inCirStunt;
    internal bool inStunt;
    public void SetCircularStunt(bool val)
    {
        inCirStunt = val;
        // Stunt raises motor speed from 10 to 30 and restores 10 on exit; FixedUpdate leaves
        // velocity alone while inCirStunt is set.
        SetSpeed(val ? velNitro : defaultSpeed);
    }
    internal void AddStuntForce()
    {

    }
    internal void Reset()
    {
        gameObject.SetActive(true);
        transform.rotation = Quaternion.identity;
        // Re-enables the car that GameOver deactivated, uprights it and lifts it five units so it
        // drops back onto the track.
        transform.position = new Vector3(transform.position.x, transform.position.y + 5, transform.position.z);
    }
    #region Ground Check

    public CircleCollider2D[] wheels;
    public const string GROUND = "Ground";
    public const string SKYCHANGER = "SkyChanger/SpawnNext";
    public const string DESPAWN = "DespawnPrev";
    public const string SPAWN = "SpawnNext";
    public const string BOMB = "Bomb";

    bool calledDespawn;

    /// <summary>
    /// Checks the grounded state of the car
    /// </summary>
    public void CheckGround()
    {
        // Each iteration tests the body box first, then wheel i, and returns on the first hit;
        // only when nothing touches does it fall through to the raycast. With an empty wheels
        // array IsGrounded keeps its previous value.
        for (int i = 0; i < wheels.Length; i++)
        {
            if (Physics2D.OverlapBox(bodyCollider.transform.position, bodyCollider.size, rb.rotation, GameManager.Instance.whatsGround))
            {
                IsGrounded = true;
                return;
            }
            else if (Physics2D.OverlapCircle(wheels[i].transform.position, wheels[i].radius, GameManager.Instance.whatsGround))
            {
                IsGrounded = true;
                return;
            }
            IsGrounded = false;
        }

        // Runs only while airborne; the stored distance is what hitDistance returns until the car
        // lands.
        RaycastHit2D ray = Physics2D.Raycast(transform.position, Vector2.down, velNitro, GameManager.Instance.whatsGround);
        Debug.DrawRay(transform.position, Vector2.down * velNitro, Color.red);
        if (ray.collider)
        {
            if (ray.collider.tag == GROUND)
            {
                hitDistance = ray.distance;
                // A drop higher than 5 arms the landing text; falling below 3 during an anti-jump
                // ends it early, which also unfreezes rotation.
                if (hitDistance > 5)
                    canShowLandingText = true;
                if (inAntiJump && hitDistance < 3)
                    inAntiJump = false;
            }
        }
    }
    #endregion

    #region Booster Related
    public bool MagnetActive
    {
        get { return _magnetActive; }
        set
        {
            _magnetActive = value;
            GameManager.Instance.magnetTimer.SetActive(_magnetActive);
            if (_magnetActive)
                GameManager.Instance.magnetTimer.RunTimer(GameManager.GetBoostValue(BoosterType.Magnet));
        }
    }
    public bool NitroActive
    {
        get { return _nitroActive; }
        set
        {
            _nitroActive = value;
            boostObj.SetActive(_nitroActive);
            // Relies on currentNitroDur being set by EquipNitro before this setter runs.
            if (_nitroActive)
                GameManager.Instance.nitroTimer.RunTimer(currentNitroDur);
            GameManager.Instance.UpdateBoostUI();
        }
    }
    public bool SparkActive
    {
        get { return _sparkActive; }
        set
        {
            _sparkActive = value;
            spark.SetActive(_sparkActive);
            if (_sparkActive)
                GameManager.Instance.sparkTimer.RunTimer(0);
            GameManager.Instance.UpdateBoostUI();
        }
    }

    /// <summary>
    /// A mini equip is ignored while nitro is already on; otherwise the duration comes from the
    /// boost table (5 by default, 10 with the upgrade) or is 2 for a mini. A full equip while
    /// active restarts the timer at full length.
    /// </summary>
    public void EquipNitro(bool mini = false)
    {
        if (mini && NitroActive)
            return;

        currentNitroDur = GameManager.GetBoostValue(BoosterType.NitroBoost);
        if (!NitroActive && mini)
            currentNitroDur = 2;
        NitroActive = true;
    }
    #endregion

    private void MarkFlip(bool front)
    {
        // Flips count only when more than 5 units above ground, so a flip on the ground is never
        // rewarded.
        if (hitDistance > 5)
        {
            alreadyFlipped = true;
            coinAnim.SetActive(true);
            UIManager.Instance.ShowFlipText(front);
        }
    }
    /// <summary>
    /// C# remainder keeps the sign, so 540 gives 180 and -540 gives -180; results lie between -360
    /// and 360.
    /// </summary>
    private float NormalizedRot
    {
        get
        {
            return rb.rotation % 360;
        }
    }
    private void Start()
    {
        bodyCollider = GetComponent<BoxCollider2D>();
    }
    private void TiltControl()
    {
        // Example: acceleration 0.2 times 10 times the default sensitivity 0.5 gives 1.0, the
        // clamp's upper bound.
        rotation = Mathf.Clamp(Input.acceleration.x * xAcc * GameManager.tiltSentivity, -1f, 1f);
    }
    private void Update()
    {
        if (!gameStarted)
            return;
        // The flip window is 178 to 182 degrees either way, and only the first flip is marked
        // while alreadyFlipped stays set.
        if (!alreadyFlipped)
        {
            if (NormalizedRot > 178 && NormalizedRot < 182)
                MarkFlip(true);
            else if (NormalizedRot < -178 && NormalizedRot > -182)
                MarkFlip(false);
        }
        TouchControl();
        // Distance is the x position rounded to two decimals.
        GameManager.Instance.Distance = (float)System.Math.Round(transform.position.x, 2);
    }
    /// <summary>
    /// Keyboard and mouse counterpart of TouchControl: the horizontal axis sets rotation each
    /// frame, A and D step the rotation, W and S jump and slam, and a mouse drag is classified like
    /// a touch swipe.
    /// </summary>
    private void MouseNKeyControl()
    {
        rotation = Input.GetAxisRaw("Horizontal");
        if (Input.GetMouseButtonDown(0))
            initialPos = Input.mousePosition;

        // A release over a UI element is ignored so button clicks don't count as swipes.
        if (Input.GetMouseButtonUp(0) && !EventSystem.current.IsPointerOverGameObject())
        {
            var fp = Input.mousePosition;

            var d1 = Mathf.Abs(initialPos.x - fp.x);
            var d2 = Mathf.Abs(initialPos.y - fp.y);

            if (d1 > DragDistance || d2 > DragDistance)
            {

                if (d1 > d2)
                {
                    if (initialPos.x > fp.x)
                    {

                    }
                    else
                    {
                        GameManager.Instance.PlayWiperAnim();
                    }
                }
                else
                {
                    if (initialPos.y > fp.y)
                    {
                        AntiJump();
                    }
                    else
                    {
                        Jump();
                    }
                }
            }
        }


        if (Input.GetKeyDown(KeyCode.A))
            RotateVehicleFront(false);
        if (Input.GetKeyDown(KeyCode.S))
            AntiJump();
        if (Input.GetKeyDown(KeyCode.D))
            RotateVehicleFront(true);
        if (Input.GetKeyDown(KeyCode.W))
            Jump();
    }
    Vector3 fp;
    Vector3 lp;
    const float MAX_TYM = .1f;

    /// <summary>
    /// Normal Touch Controls
    /// </summary>
    public void TouchControl()
    {
        // The whole touch block is skipped while the default pointer is over UI, but tilt is still
        // read below.
        if (!EventSystem.current.IsPointerOverGameObject())
        {
            foreach (var finger in Input.touches)
            {
                if (finger.phase == TouchPhase.Began)
                {
                    // Every finger shares fp and lp, so a second finger's Began overwrites the
                    // first finger's start point.
                    fp = finger.position;
                    lp = finger.position;
                }
                // A drag counts once, when the finger lifts away from any UI element.
                if (finger.phase == TouchPhase.Ended && !EventSystem.current.IsPointerOverGameObject(finger.fingerId))
                {
                    lp = finger.position;

                    if (Mathf.Abs(lp.x - fp.x) > DragDistance || Mathf.Abs(lp.y - fp.y) > DragDistance)//It's a drag
                    {//check if the drag is vertical or horizontal
                        if (Mathf.Abs(lp.x - fp.x) > Mathf.Abs(lp.y - fp.y))
                        {   //If the horizontal movement is greater than the vertical movement...
                            if (lp.x > fp.x)  //If the movement was to the right)
                            {   //Right swipe
                                GameManager.Instance.PlayWiperAnim();
                            }
                            else
                            {   //Left swipe
                            }
                        }
                        else
                        {
                            if (lp.y > fp.y)  //If the movement was up
                            {   //Up swipe
                                Jump();
                            }
                            else
                            {   //Down swipe
                                AntiJump();
                            }
                        }
                    }
                }
            }
        }
        // In tilt mode the tilt value overwrites rotation every frame, replacing values set by
        // SetVerticalAxis.
        if (GameManager.Instance.TitlControl)
        {
            TiltControl();
        }

    }
    private float rotVal;
    private void FixedUpdate()
    {
        CheckGround();
        // Before the start the car drifts at a fixed (3, -3); ground checks still run so
        // IsGrounded is current when the game begins.
        if (!gameStarted)
        {
            rb.velocity = new Vector2(3, -3);
            return;
        }
        if (inCirStunt)
            return;
        if (inAntiJump)
        {
            // An anti-jump from higher than 8 units kills horizontal speed so the car drops
            // straight down.
            if (hitDistance > 8)
            {
                rb.velocity = new Vector2(0, rb.velocity.y);
            }
        }
        else if (inExpJump)
        {
            rb.velocity = new Vector2(8, rb.velocity.y);
        }
        else
        {
            // The clamp of 30 or 23 into [23, 30] just yields 30 with nitro and 23 without;
            // airborne cars keep their x speed, and vertical speed is limited to [-50, 30].
            rb.velocity = new Vector2(IsGrounded ? Mathf.Clamp(NitroActive ? velNitro : vel, vel, velNitro) : rb.velocity.x,
                Mathf.Clamp(rb.velocity.y, -50, velNitro));
        }
        RotateVehicle();
    }
    public void Jump()
    {
        // inJump stays set until landing, which both blocks a double jump and keeps rotation
        // frozen in the air.
        if (IsGrounded && !inJump && !inCirStunt && !inStunt)
        {
            rb.AddForce(jumpForce, ForceMode2D.Impulse);
            inJump = true;
        }
    }

    /// <summary>
    /// Index 1 tilts to 10 degrees, 2 to -10, anything else to a random integer from -5 to 4 (the
    /// int overload excludes the maximum); the rotation is set instantly before the upward impulse.
    /// </summary>
    public void ExplosiveJump(int index)
    {
        if (index == 1)
        {
            rotVal = xAcc;
        }
        else if (index == 2)
        {
            rotVal = -10;
        }
        else
        {
            rotVal = Random.Range(-5, 5);
        }
        rb.rotation = rotVal;
        rb.AddForce(explosiveForce, ForceMode2D.Impulse);
        StartCoroutine(UpdateExplosiveState());

    }
    /// <summary>
    /// For one second FixedUpdate holds horizontal speed at 8. A second explosive jump inside that
    /// second ends early, when the first coroutine clears the flag.
    /// </summary>
    IEnumerator UpdateExplosiveState()
    {
        inExpJump = true;
        yield return new WaitForSeconds(1);
        inExpJump = false;
    }
    bool inExpJump;
    private bool _inAntiJump;
    private bool _inJump;
    /// <summary>
    /// Both flags write freezeRotation, so clearing either one unfreezes rotation even if the other
    /// is still set.
    /// </summary>
    public bool inAntiJump
    {
        get
        {
            return _inAntiJump;
        }
        set
        {
            rb.freezeRotation = _inAntiJump = value;
        }
    }
    public bool inJump
    {
        get
        {
            return _inJump;
        }
        set
        {
            rb.freezeRotation = _inJump = value;
        }
    }
    public void AntiJump()
    {
        if (!IsGrounded && !inAntiJump && !inStunt && !inCirStunt)
        {
            inAntiJump = true;
            // Below 8 units the smaller 100 impulse pushes the car down, above it 180.
            rb.AddForce(hitDistance < 8 ? -antiJumpMinForce : -antiJumpForce, ForceMode2D.Impulse);
        }
    }

    public void UpdateEngineSound()
    {

    }

    private bool _ground;

    /// <summary>
    /// Assigned every physics step by CheckGround, so the landing actions run on every grounded
    /// step, not just on touchdown.
    /// </summary>
    public bool IsGrounded
    {
        get
        {
            return _ground;
        }
        set
        {
            _ground = value;
            if (_ground)
            {
                if (inAntiJump)
                    inAntiJump = false;
                if (inJump)
                    inJump = false;
                if (canShowLandingText)
                {
                    // The landing text receives the body's absolute rotation at touchdown.
                    UIManager.Instance.ShowLandingText(Mathf.Abs(rb.rotation));
                    canShowLandingText = false;
                }
            }
            // The air timer runs only while the game is started and the car is airborne.
            GameManager.Instance.airTimer.StartStopTimer(gameStarted && !_ground);
        }
    }

    /// <summary>
    /// Torque opposes the sign of rotation, scaled by the step: rotation 1, frontForce 15 and a
    /// 0.02 s step give -0.3.
    /// </summary>
    public void RotateVehicle()
    {
        if (inCirStunt)
            return;
        if (rotation > 0)
        {
            rb.AddTorque(-rotation * frontForce * Time.fixedDeltaTime);
        }
        else if (rotation < 0)
        {
            rb.AddTorque(-rotation * backForce * Time.fixedDeltaTime);
        }
    }
    public void RotateVehicleFront(bool front)
    {
        // front subtracts rotationAdder, turning clockwise; otherwise it adds, turning
        // counterclockwise.
        rb.MoveRotation(front ? rb.rotation - rotationAdder : rb.rotation + rotationAdder);
    }

    /// <summary>
    /// Sets the rotation accordingly. (-1 or 1)
    /// </summary>
    /// <param name="val"></param>
    public void SetVerticalAxis(int val)
    {
        rotation = val;
    }

    #region Level Gen
    private void OnTriggerEnter2D(Collider2D colInfo)
    {
        // Triggers are matched by object name, not tag.
        switch (colInfo.name)
        {
            case SKYCHANGER:
                GameManager.Instance.cam.ChangeSkyPosition();
                break;
            case DESPAWN:
                // The guard allows one despawn per trigger overlap; OnTriggerExit2D re-arms it.
                if (!calledDespawn)
                {
                    SpawnManager.Instance.DeSpawnPrev();
                    calledDespawn = true;
                }
                break;
        }
    }
    void OnTriggerExit2D(Collider2D colInfo)
    {
        if (colInfo.name == DESPAWN)
        {
            calledDespawn = false;
        }
    }
    #endregion
}
