using System.Collections;
using UnityEngine;

/// <summary>
/// Plays the pet's clips on its legacy Animation. Clips are named after the enum values: a
/// looping state (PetAnimState, deaths included) keeps playing until the next one; a one-shot
/// action (PetActionState, poke, revive, level up) plays once and then the state clip comes back.
/// </summary>
public class PetAnimationController : MonoBehaviour
{
    public const string CLIP_POKE = "poke";
    public const string CLIP_REVIVE = "revive";
    public const string CLIP_LEVEL_UP = "levelUp";
    private const string DIE_PREFIX = "die_";

    /// <summary>
    /// Seconds before DoNormalCoroutine calms the pet.
    /// </summary>
    private const float NORMAL_DELAY = 2f;

    public Animation anim;
    public bool debugMode;

    private IEnumerator _actionCoroutine;

    private PetAnimState _animState;
    private bool isDead { get { return _animState.ToString().StartsWith(DIE_PREFIX); } }

    void Awake()
    {
        if (anim == null)
            anim = GetComponentInChildren<Animation>();
    }

    public void SetAnimState(PetAnimState state)
    {
        // A dead pet keeps its death clip until DoRevive.
        if (isDead)
            return;

        // A running action finishes first and then plays the new state.
        _animState = state;
        if (_actionCoroutine == null)
            Play(state.ToString());
    }

    public void SetAnimState(int state)
    {
        SetAnimState((PetAnimState)state);
    }

    public void SetActionState(PetActionState state)
    {
        PlayAction(state.ToString());
    }

    public void SetActionState(int state)
    {
        SetActionState((PetActionState)state);
    }

    public void Die(int dieInt)
    {
        StopAction();
        _animState = (PetAnimState)dieInt;
        Play(_animState.ToString());
    }

    public void DoPoke()
    {
        PlayAction(CLIP_POKE);
    }

    public void DoRevive()
    {
        _animState = PetAnimState.beingCalmed;
        PlayAction(CLIP_REVIVE);
    }

    /// <summary>
    /// Plays the level-up clip when isLevelUp (false when the pet is born at its saved level); lvl
    /// is not used.
    /// </summary>
    public void DoLevelUp(int lvl, bool isLevelUp)
    {
        if (isLevelUp)
            PlayAction(CLIP_LEVEL_UP);
    }

    /// <summary>
    /// Started by PetAI after a need is met: the pet calms down after a short while unless it has
    /// died meanwhile.
    /// </summary>
    public IEnumerator DoNormalCoroutine()
    {
        yield return new WaitForSeconds(NORMAL_DELAY);

        SetAnimState(PetAnimState.beingCalmed);
    }

    private void PlayAction(string clipName)
    {
        if (isDead)
            return;

        StopAction();
        Play(clipName);

        _actionCoroutine = ActionCoroutine(clipName);
        StartCoroutine(_actionCoroutine);
    }

    private IEnumerator ActionCoroutine(string clipName)
    {
        AnimationState state = anim != null ? anim[clipName] : null;
        yield return new WaitForSeconds(state != null ? state.length : 0f);

        _actionCoroutine = null;
        Play(_animState.ToString());
    }

    private void StopAction()
    {
        if (_actionCoroutine == null)
            return;

        StopCoroutine(_actionCoroutine);
        _actionCoroutine = null;
    }

    private void Play(string clipName)
    {
        if (debugMode)
            Debug.LogFormat("PetAnimationController:Play - {0}", clipName);

        if (anim == null)
            return;

        anim.Play(clipName);
    }
}
