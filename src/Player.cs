/////////////////////////////
///CLASS Player
/////////////////////////////
///Description
///Class representing the player

/////////////////////////////
///Namepsaces
using CnControls;
using DG.Tweening;
using UnityEngine;

using System;
using System.Globalization;


////////////////////////////
///Implementation
public class Player : MonoBehaviour
{
    /////////////////////////////
    ///Inspector properties

    /**
    * Speed of the player
    */
    public float Speed;

    /**
    * Speed of rotation of the arrow
    */
    public float SelfRotationSpeed;

    /**
    * The target that the player will move towards
    */
    public GameObject MoveTarget;

    /**
    * The arrow
    */
    public GameObject Arrow;

    /**
    * The player arrow ratio depending on percentage of parabole
    */
    public AnimationCurve distanceRatio;

    /**
    * The parabole that the player is moving on
    */
    public AnimationCurve Parabole;

    /**
    * The angle of the arrow depending on percentage on parabole
    */
    public AnimationCurve Angle;

    /**
    * The animation that play when hitting the target
    */
    public ParticleSystem HitAnim;

    /**
    * The fire animation around the arrow
    */
    public GameObject Fire;

    /**
    * The string that represents the bow
    */
    public GameObject BowString;

    /**
    * One of the two object used to represent the string
    */
    public BowString String1;

    /**
    * One of the two object used to represent the string
    */
    public BowString String2;

    /**
    * The root object that contains the skin of the player
    */
    public GameObject SkinContainer;

    /**
    * Reference to the rigid body component of unity
    */
    private Rigidbody _rigidBody;

    /**
    * Reference to the collider component of unity
    */
    private BoxCollider _boxCollider;

    /**
    * Indicates if the arrow is planted or not
    */
    public bool _planted;

    /**
    * Indicating the current speed
    */
    private float _currentSpeed;

    /**
    * Indicating the max height of the curve that the player is running on
    */
    private float _maxHeight;

    /**
    * Indicate the last movement vector, if the player doesn't press anything we want the
    * player to keep moving its last direction
    */
    private Vector3 _lastMovementVector;

    /**
    * The base distance for which the array is normalized on
    */
    private float _baseDistance = 250.0f;

    /**
    * The distance that the player is travelling
    */
    private float _distanceTravelled;

    /**
    * The last position of the player, needed to calculate the distance between each frame
    */
    private Vector3 _lastPosition;

    /**
    * Indicate if the player is a clone or not
    */
    public bool IsClone;

    /**
    * Offset for which the clone is placed
    */
    public Vector3 CloneOffset;


    /**
    * The distance that the player is supposed to run
    */
    private float _distanceToRun = 250.0f;


    /**
    * Speed calculated from the _distanceToRun so that we have consitent player speed
    */
    public float _speed;

    /**
    * Specify if the arrow is golden
    */
    public bool IsGolden;

    private float _invulnerableSpeed = 300.0f;

    private bool _useSmooth;

    /////////////////////////////
    ///Implementation

    /**
    * Called at the awake phase
    */
    void Awake()
    {

    }

    /**
    * Called at the start of the run
    */
    void Start()
    {
        // Clones copy their distance, speed and position from the current player, so
        // GameManager.instance.CurrentPlayer must already be set when a clone starts.
        _currentSpeed = Speed;
        _rigidBody = GetComponent<Rigidbody>();
        _boxCollider = GetComponent<BoxCollider>();

        if (IsClone)
        {
            BowString.SetActive(false);
            _distanceToRun = GameManager.instance.CurrentPlayer._distanceToRun;
            Speed = GameManager.instance.CurrentPlayer.Speed;
            _speed = GameManager.instance.CurrentPlayer._speed;
            _distanceTravelled = GameManager.instance.CurrentPlayer.transform.position.z;
            _rigidBody.position = new Vector3(_rigidBody.position.x, _rigidBody.position.y, GameManager.instance.CurrentPlayer._rigidBody.position.z);
            // The clone's collider stays off for half a second so it cannot collide on the spot
            // where it spawns; EnableBoxCollider turns it back on.
            _boxCollider.enabled = false;
            transform.rotation = GameManager.instance.CurrentPlayer.transform.rotation;
            Invoke("EnableBoxCollider", 0.5f);
        }

        // Read month first whatever the device's culture: 7 May 2018.
        DateTime.TryParse("05/07/2018", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime creationDate);

        if (GameManager.instance.CreationDate.CompareTo(creationDate) > 0)
        {
            _useSmooth = true;
        }
    }

    /**
    * Called 0.5s after launch of the arrow to fix issue with clone
    */
    void EnableBoxCollider()
    {
        _boxCollider.enabled = true;
    }


    ///<summary>
    ///Called at each fixed update frame
    ///Most of the logic is included in this function
    /// * Move the player
    /// * Handle the arrow rotation
    /// * Handle the rotation of the player when taking turn and reInitializing it when going straightforward
    /// * Update the score progression bar
    ///</summary>
    private void FixedUpdate()
    {
        if (GameManager.instance.Started && !_planted)
        {
            UIManager.instance.SetScoreGauge();
            // The fraction of the planned run already covered, 0 at launch and 1 at the end; it
            // drives the speed, height and curve lookups.
            float percentageParabole = _distanceTravelled / _distanceToRun;

            Vector3 m_vector = new Vector3(CnInputManager.GetAxis("Horizontal"), CnInputManager.GetAxis("Vertical"), 0.0f);

            // For the first 30% of the run the speed moves from _speed toward 250; after that it
            // is capped at 250. In both cases it falls toward 30 as the run goes on. Example:
            // _speed 400 at 15% gives Lerp(325, 30, 0.15) ≈ 281.
            if (percentageParabole < 0.3f)
            {
                _currentSpeed = Mathf.Lerp(Mathf.Min(Mathf.Lerp(_speed, 250f, percentageParabole / 0.3f), 500f), 30, percentageParabole);
            }
            else
            {
                _currentSpeed = Mathf.Lerp(Mathf.Min(250f, _speed), 30, percentageParabole);
            }

            // Steering only applies in the control game mode and only past a small dead zone on
            // the stick.
            if (m_vector.magnitude > 0.01f && PlayerPrefs.GetInt("GameMode") == DebugManager.GAME_MODE_CONTROLE)
            {
                // Full stick gives a target yaw of ±20 degrees, and the turn eases toward it.
                float angle = (20 * m_vector.x);
                float smoothMultiplier = 1.75f;

                if (VoodooSauce.GetPlayerCohort() == "InvertedControl")
                {
                    angle *= -1;
                }

                if (_useSmooth)
                {
                    smoothMultiplier = 1.0f;
                }

                _rigidBody.rotation = Quaternion.Lerp(_rigidBody.rotation, Quaternion.Euler(new Vector3(_rigidBody.rotation.eulerAngles.x, angle, _rigidBody.rotation.eulerAngles.z)), smoothMultiplier * Time.deltaTime);
            }

            Vector3 m_forward = new Vector3(transform.forward.x, 0, transform.forward.z);
            // This overwrites the flattened vector above, so the arrow moves along its full
            // forward direction, pitch included.
            m_forward = transform.forward;
            _rigidBody.position += m_forward * _currentSpeed * Time.deltaTime;

            // The spin rate grows with the current speed but never drops below 500 degrees per
            // second.
            float arrowRotationSpeed = Mathf.Max(500, (SelfRotationSpeed / Speed) * _currentSpeed);
            float newArrowRotation = Arrow.transform.rotation.eulerAngles.z + arrowRotationSpeed * Time.deltaTime;

            Arrow.transform.rotation = Quaternion.Euler(new Vector3(_rigidBody.rotation.eulerAngles.x, _rigidBody.rotation.eulerAngles.y, newArrowRotation));

            float height = GetHeight(_distanceTravelled, _distanceToRun);

            // Height always comes from the curve, never from the physics, so gravity or a vertical
            // stick has no effect on it.
            _rigidBody.position = new Vector3(_rigidBody.position.x, height, _rigidBody.position.z);

            // Pitch goes from 15 degrees on the ground to 0 at a height of 5 and above, since Lerp
            // clamps its factor.
            _rigidBody.rotation = Quaternion.Euler(new Vector3(Mathf.Lerp(15, 0, _rigidBody.position.y / 5), _rigidBody.rotation.eulerAngles.y, _rigidBody.rotation.eulerAngles.z));

            // The distance is measured after the height is set, so vertical motion counts toward
            // _distanceTravelled.
            _distanceTravelled += Vector3.Distance(_rigidBody.position, _lastPosition);

            _lastPosition = _rigidBody.position;

            // While the main arrow is still flying, the clone snaps to its position plus
            // CloneOffset, and the clone's own motion above is overwritten.
            if (IsClone && !GameManager.instance.CurrentPlayer._planted)
            {
                _distanceTravelled = GameManager.instance.CurrentPlayer.transform.position.z;
                _rigidBody.position = new Vector3(GameManager.instance.CurrentPlayer._rigidBody.position.x + CloneOffset.x, GameManager.instance.CurrentPlayer._rigidBody.position.y + CloneOffset.y, GameManager.instance.CurrentPlayer._rigidBody.position.z + CloneOffset.z);
                _speed = GameManager.instance.CurrentPlayer._speed;
            }
        }
    }

    /**
    * Called when launching the arrow, used to calculate the distance to run and the speed
    */
    public void Launch(Vector3 movementVector)
    {
        BowString.SetActive(false);
        VibrationUtils.Vibrate(VibrationUtils.VibrationType.ExtraSmall);
        _distanceTravelled = 0;
        _lastPosition = Vector3.zero;
        _distanceToRun = UpgradeManager.instance.GetDistanceToRun(UpgradeManager.instance.Level);
        // Stick y is expected to be negative for a pull-back, so a deeper pull means a longer run.
        // Abs keeps the distance positive either way.
        _distanceToRun = Mathf.Abs(_distanceToRun * (movementVector.y * -1));
        //Calculate angle of the cone
        var b = new Vector3(-10, 0, _distanceToRun);
        var c = new Vector3(10, 0, _distanceToRun);
        Vector3 d1 = b - c;
        Vector3 d2 = b - transform.position;
        var angle = Vector3.Angle(d1, d2);
        // The half-angle toward the target edges, which lie 10 units to each side at the run
        // distance; the guide mode uses it as the launch spread.
        var floorAngle = (180 - (angle * 2)) / 2;

        _maxHeight = _distanceToRun / 100;
        // The speed scales with the distance so that every run takes about the same time. Example:
        // Speed 100 with a distance of 500 gives 200.
        _speed = Speed / _baseDistance * _distanceToRun;

        if (PlayerPrefs.GetInt("GameMode") != DebugManager.GAME_MODE_GUIDE)
        {
            // Outside the guide mode the launch spread is a fixed 15 degrees.
            floorAngle = 15;
        }

        float angleForLaunch = movementVector.x * -1 * floorAngle;
        transform.rotation = Quaternion.Euler(new Vector3(0, angleForLaunch, 0));
    }

    /// <summary>
    /// Force the player to collide with the another game object
    /// </summary>
    /// <param name="hitInfo"></param>
    public void ForceCollision(RaycastHit hitInfo)
    {
        // The arrow is set 0.75 back along z from the hit point, so the tip rests on the surface.
        _rigidBody.position = new Vector3(hitInfo.point.x, hitInfo.point.y, hitInfo.point.z - (0.75f));
        transform.position = _rigidBody.position;
        CollisionHandle(hitInfo.collider, hitInfo.point);
    }

    ///<summary>
    ///Called when the player is colliding with another game objects, can be an obstacle or the target
    ///</summary>
    public void CollisionHandle(Collider collider, Vector3 hitPoint)
    {
        // Only the first hit counts; any later contact after planting is ignored.
        if (_planted)
        {
            return;
        }

        VibrationUtils.Vibrate(VibrationUtils.VibrationType.Medium);
        _planted = true;

        _rigidBody.isKinematic = true;

        GetComponent<Collider>().enabled = false;

        transform.DOShakeRotation(0.25f, 10, 50, 0, true);

        bool inTarget = false;
        bool inCenter = false;
        bool golden = false;

        if (collider.CompareTag("Target") || collider.CompareTag("TargetCenter"))
        {
            inTarget = true;
            HitAnim.gameObject.SetActive(true);
            HitAnim.Play();
            // Target and centre colliders are expected two levels below the object holding Target.
            if (collider.transform.parent.parent.GetComponent<Target>().IsInCenter(hitPoint))
            {
                inCenter = true;
            }

            if (collider.transform.parent.parent.GetComponent<Target>().IsGold)
            {
                golden = true;
            }
        }

        if (!IsClone)
        {
            // A miss by the main arrow hands control to the next arrow in the swarm and ends the
            // game only when none is left. A hit always ends it.
            if (inTarget || !GameManager.instance.SetNextInSwarmAsCurrent())
            {
                GameOver(inTarget, inCenter, golden);
            }
        }
        else if (inTarget)
        {
            GameOver(inTarget, inCenter, golden);
        }
    }

    ///<summary>
    ///Function called when the player is colliding with anotyher game object
    ///</summary>
    public void OnCollisionEnter(Collision collision)
    {
        // Uses only the first contact point as the hit point.
        CollisionHandle(collision.collider, collision.contacts[0].point);
    }

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.CompareTag("Bonus") && !collider.GetComponent<Bonus>().hasBeenTaken)
        {
            // The flag is set before the spawn so that a second trigger on the same bonus does
            // nothing.
            collider.GetComponent<Bonus>().hasBeenTaken = true;
            GameManager.instance.SpawnBonusPlayer();
        }
    }

    private void ReturnToNormalSpeed()
    {
        Time.timeScale = 1;
    }

    ///<summary>
    ///Called when the user collided with a non target, or something hard
    ///</summary>
    public void GameOver(bool inTarget, bool inCenter, bool golden)
    {
        GameManager.instance.EndGame(inTarget, inCenter, golden);
    }


    ///<summary>
    ///Called to interpolate the height of the player when moving forward into the air
    ///</summary>
    public float GetHeight(float distance, float distanceToRun)
    {
        float percentageParabole = distance / distanceToRun;
        // The ratio curve is read from the current player, so a clone follows the main arrow's
        // curve.
        float newHeight = GameManager.instance.CurrentPlayer.distanceRatio.Evaluate(percentageParabole);
        _maxHeight = (distanceToRun / 100);
        // The base height goes from 5 to 0 as the ratio curve rises, plus an arc whose peak is
        // distanceToRun/100. Example: a run of 500 has a peak of 5.
        return Mathf.Lerp(5f, 0f, newHeight) + _maxHeight * Parabole.Evaluate(percentageParabole);
    }
}
