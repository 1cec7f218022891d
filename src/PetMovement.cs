/*
 * Drives the pet's own motion in the Game state, cycling idle, walking, flying and back to idle.
 * Each phase's length comes from the leg or wing animation counts, and each moving phase pushes
 * the pet's rigidbody with impulses scaled by frame time. Every Game frame, `Update` also lifts a
 * fallen pet back up, locks x/y rotation and z position, and reports altitude. Moving requires
 * `allowMove` (some leg or wing animation and all tutorials done); `ToggleMove` forces it off
 * otherwise, shows the carrot bait, and raises `moveChangedEvent`.
 */
using UnityEngine;
using UnityEngine.Events;

public class PetMovement : MonoBehaviour
{
    public static event UnityAction<bool> moveChangedEvent;

    enum CurrentAction
    {
        idle,
        flying,
        walking
    }

    const float LOWEST_ALTITUDE = -30f;
    const float RESET_YPOS = 14f;
    const float REMAIN_STILL_S = 1f;
    const float FLAP_PAUSE_S = 1.2f;
    const float MAX_FLY_VELOCITY = 10f;
    const float MAX_FLYUP_FORCE = 1.2f;
    const float MAX_FLY_FORCE = 0.1f;
    const float MAX_WALK_FORCE = 15f;

    [SerializeField]
    GameObject _carrotBaitGO;
    [SerializeField]
    Vector3 _moveDirection;

    [SerializeField]
    Vector3 dir;

    CurrentAction _currentAction;

    Transform _myTF;

    float _nextActionTime = 0f;
    float _nextStopTime = 0f;

    public bool isMoving { get; private set; }
    public bool allowMove { get { return (MutationAnimController.legAnimationCount > 0 || MutationAnimController.wingAnimationCount > 0) && TutorialManager.areAllTutorialsCompleted; } }

    #region MAIN METHODS
    void Start()
    {
        ToggleMove(false);
        _myTF = transform;
        // Both axes get half strength, so walking and flying push right and up equally.
        _moveDirection = new Vector3(0.5f, 0.5f);
    }

    void OnEnable()
    {
        MutationAnimController.mutationCountUpdatedEvent += CheckAllowedToMove;
    }

    void OnDisable()
    {
        MutationAnimController.mutationCountUpdatedEvent -= CheckAllowedToMove;
    }

    public void Reset()
    {
        StopMoving();
    }
    #endregion

    //
    // This events checks the pet's position and then calls the methods to enable the pet to move
    //
    void Update()
    {
        // Outside the Game state the pet is neither clamped nor moved.
        if (StateManager.Compare(State.Game) == false)
            return;

        // prevent pet from falling from below
        CheckIfBelow(LOWEST_ALTITUDE);

        ScoreManager.UpdateAltitude(MyPet.altitude);
        ScoreManager.CheckDistance();

        // Prevent x and y rotation issue
        Vector3 rotate = _myTF.eulerAngles;
        rotate.x = 0;
        rotate.y = 0;
        _myTF.eulerAngles = rotate;

        if (isMoving)
        {
            DoMove();
        }

        // prevent z movement entirely
        Vector3 pos = _myTF.position;
        pos.z = 0;
        _myTF.position = pos;
    }

    void CheckIfBelow(float minimumAltitude)
    {
        // At altitude -30 or lower the pet is placed back at y 14, keeping its x.
        if(MyPet.altitude <= minimumAltitude)
        {
            ResetYPosition();
        }
    }

    void ResetYPosition()
    {
        Vector3 currPos = _myTF.position;
        currPos.y = RESET_YPOS;

        _myTF.position = currPos;
    }

    void CheckAllowedToMove()
    {
        if (allowMove == false)
            ToggleMove(false);
    }

    public void ToggleMove()
    {
        ToggleMove(!isMoving);
    }

    public void ToggleMove(bool isMoved)
    {
        // When movement is not allowed, any request becomes "stop".
        isMoved = allowMove == false ? false : isMoved;

        isMoving = isMoved;

        if (isMoving == false)
            StopMoving();

        if (_carrotBaitGO != null)
            _carrotBaitGO.SetActive(isMoving);

        if (moveChangedEvent != null)
            moveChangedEvent(isMoving);
    }


    void StopMoving()
    {
        _currentAction = CurrentAction.idle;
        MutationAnimController.StopAnim();
    }

    public void DoMove()
    {
        // No force is added while the pet moves faster than 20, though the phase timers keep their
        // values.
        if (MyPet.velocity > 20f)
        {
            return;
        }

        switch(_currentAction)
        {
            case CurrentAction.idle:
                DoIdle();
                break;

            case CurrentAction.flying:
                DoFlying();
                break;

            case CurrentAction.walking:
                DoWalking();
                break;
        }

    }

    void DoIdle()
    {
        if(Time.time > _nextActionTime)
        {
            _currentAction = CurrentAction.walking;

            // play animation
            MutationAnimController.DoLegAnimations();

            // adjust time to let him walk first
            _nextActionTime = Time.time + MutationAnimController.legAnimationCount;
        }
    }

    void DoFlying()
    {
        // Reset
        if (Time.time > _nextActionTime)
        {
            _currentAction = CurrentAction.idle;
            // After flying, the pet stays idle for 1 s before walking again.
            _nextActionTime = Time.time + REMAIN_STILL_S;
            MutationAnimController.StopAnim();
        }

        // Upward velocity is capped at 10 by skipping force, not by slowing the pet.
        if (MyPet.rb.velocity.y > MAX_FLY_VELOCITY)
        {
            return;
        }

        // With fly speed 2, lift is 0.5 × 2 × 1.2 = 1.2 per second of impulse.
        float flyUp = _moveDirection.y * MutationAnimController.flySpeed * MAX_FLYUP_FORCE;
        float fly = 0f;

        // Lift stops once past `_nextStopTime`. After a further gap that depends on wing count,
        // the next stop is set 1.2 s ahead, which gives a burst of lift followed by a pause.
        if (MutationAnimController.flySpeed > 0f && Time.time > _nextStopTime)
        {
            flyUp = 0f;

            if (Time.time > _nextStopTime + (1 / MutationAnimController.wingAnimationCount))
                _nextStopTime = Time.time + FLAP_PAUSE_S;
        }
        // Sideways force is applied only while lifting.
        if (flyUp > 0)
        {
            fly = _moveDirection.x * MutationAnimController.flySpeed * MAX_FLY_FORCE;
        }

        dir = new Vector3(fly, flyUp, 0);
        // Multiplying by `deltaTime` keeps the push per second similar across frame rates.
        MyPet.rb.AddForce(dir * Time.deltaTime, ForceMode.Impulse);
    }

    void DoWalking()
    {
        if (Time.time > _nextActionTime)
        {
            _currentAction = CurrentAction.flying;

            // stop previous anims, and just focus in flying
            MutationAnimController.StopAnim();

            // start animation
            MutationAnimController.DoWingAnimations();

            // adjust time to let him fly first
            _nextActionTime = Time.time + MutationAnimController.wingAnimationCount;
        }

        // With walk speed 1, the push is 0.5 × 1 × 15 = 7.5 per second of impulse.
        float walk = _moveDirection.x * MutationAnimController.walkSpeed * MAX_WALK_FORCE;

        dir = new Vector3(walk, 0, 0);
        MyPet.rb.AddForce(dir * Time.deltaTime, ForceMode.Impulse);
    }
}
