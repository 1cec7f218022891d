/*
 * Each leg or wing part joins static lists with AddToList, adding its speed to shared totals, and
 * RemoveFromList reverses this. Static methods play the move or idle clip on every listed part.
 * mutationCountUpdatedEvent fires after each add or remove, including for parts of other mutation
 * types.
 */
using UnityEngine;

using System.Collections.Generic;

/// <summary>
/// Static registries of leg and wing parts and their summed speeds. They outlive scenes; a part
/// leaves them when it is destroyed, so they hold live parts only.
/// </summary>
public class MutationAnimController : MonoBehaviour {
    private static List<MutationAnimController> _legsAnim = new List<MutationAnimController>();
    /// <summary>
    /// Sum of the speeds of registered legs; public and writable.
    /// </summary>
    public static float walkSpeed = 0;
    /// <summary>
    /// 120 plus half of each wing's speed, or 0 with no wings; e.g. two wings of speed 5 give 125.
    /// </summary>
    public static float flySpeed {
        get {
            if (_wingsAnim.Count > 0) {
                return 120 + _flySpeed;
            }
            return 0;
        }
    }
    public static int legAnimationCount {
        get {
            return _legsAnim.Count;
        }
    }
    public static int wingAnimationCount {
        get {
            return _wingsAnim.Count;
        }
    }
    public static event UnityEngine.Events.UnityAction mutationCountUpdatedEvent;

    private static float _flySpeed = 0;
    private static List<MutationAnimController> _wingsAnim = new List<MutationAnimController>();

    public string moveAnimName;
    public string idleAnimName;
    public MutationType mutationType;

    private Animation _myAnim;

    public float speed = 5;

    void Awake() {
        _myAnim = GetComponent<Animation>();
    }

    /// <summary>
    /// A part destroyed while still registered (its scene unloaded, e.g. for a new pet) leaves
    /// the registries, so the counts and speeds are those of live parts only.
    /// </summary>
    void OnDestroy() {
        // The Contains check keeps a part removed earlier from subtracting its speed again.
        if (_legsAnim.Contains(this) || _wingsAnim.Contains(this)) {
            RemoveFromList();
        }
    }

    public void AddToList() {
        if (mutationType == MutationType.Leg) {
            walkSpeed += speed;
            _legsAnim.Add(this);
        }
        else if (mutationType == MutationType.Wing) {
            _flySpeed += speed / 2;
            _wingsAnim.Add(this);
        }

        if (mutationCountUpdatedEvent != null) {
            mutationCountUpdatedEvent();
        }
    }

    public void RemoveFromList() {      
        if (mutationType == MutationType.Leg) {
            walkSpeed -= speed;
            _legsAnim.Remove(this);
        }
        else if (mutationType == MutationType.Wing) {
            _flySpeed -= speed / 2;
            _wingsAnim.Remove(this);
        }

        if (mutationCountUpdatedEvent != null) {
            mutationCountUpdatedEvent();
        }
    }

    public static void DoLegAnimations() {
        for (int i = 0; i < _legsAnim.Count; i++) {
            MutationAnimController anim = _legsAnim[i];
            // The null check skips entries Unity reports as destroyed.
            if (anim != null) {
                anim.PlayMove();
            }
        }
    }

    public static void DoWingAnimations() {
        for (int i = 0; i < _wingsAnim.Count; i++) {
            MutationAnimController anim = _wingsAnim[i];
            if (anim != null) {
                anim.PlayMove();
            }
        }
    }

    public static void StopAnim() {
        for (int i = 0; i < _legsAnim.Count; i++) {
            MutationAnimController anim = _legsAnim[i];
            if (anim != null) {
                _legsAnim[i].PlayIdle();
            }
        }
        for (int i = 0; i < _wingsAnim.Count; i++) {
            MutationAnimController anim = _wingsAnim[i];
            if (anim != null) {
                _wingsAnim[i].PlayIdle();
            }
        }
    }

    public void PlayMove() {
        // Fetched again in case this runs before Awake.
        if (_myAnim == null) {
            _myAnim = GetComponent<Animation>();
        }

        // Without a clip of that name the indexer below has no state, so nothing plays.
        if (_myAnim.GetClip(moveAnimName) == null) {
            return;
        }

        // A random start point keeps parts that play the same clip out of step.
        _myAnim[moveAnimName].normalizedTime = Random.value;
        _myAnim.Play(moveAnimName);
    }

    public void PlayIdle() {
        if (_myAnim == null) {
            _myAnim = GetComponent<Animation>();
        }

        // Same guard as in PlayMove, for the idle clip.
        if (_myAnim.GetClip(idleAnimName) == null) {
            return;
        }

        _myAnim[idleAnimName].normalizedTime = Random.value;
        _myAnim.Play(idleAnimName);
    }
}
