/*
 * Runs the pet's boredom need. Init puts the pet in the Bored state and starts a need timer, and
 * BoredomCheck scores each head pat against the satisfaction points that NeedSystem requires.
 * While the pet is bored, each accepted pat restarts the timer. Reaching the required total
 * exactly satisfies the pet, while overshooting it or letting the timer run out kills it. After
 * each accepted pat a short cooldown opens, and a pat inside that cooldown while the pet is not
 * bored kills it by overpoke. boredToggledEvent reports true when boredom starts, and false when
 * it ends by satisfaction, overpoke or timeout.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class BoredomSystem : NeedSystem
{
    private const int POINTS_PARTIAL = 1;
    private const int POINTS_COMPLETION = 10;

    private IEnumerator _boredomRoutine;

    private static BoredomSystem _instance;

    /// <summary>
    /// The timer length grows with feelingsLevel: level 0 gives 7, levels 1 and 2 give 7.7, and
    /// level 3 or more gives 8.75.
    /// </summary>
    private float _boredomTimer
    {
        get
        {
            if(PetData.feelingsLevel >= 3)
            {
                return 8.75f;
            }
            else if (PetData.feelingsLevel >= 1)
            {
                return 7.7f;
            }
            return 7f;
        }
    }

    /// <summary>
    /// This flag is false while the pat cooldown runs; AllowPatHeadCoroutine and Reset set it back
    /// to true.
    /// </summary>
    private bool _allowPatHead = true;

    /// <summary>
    /// The cooldown after a pat is 0.198 from feelingsLevel 2 up and 0.2 below that.
    /// </summary>
    private float _intervalBetweenPat
    {
        get
        {
            if(PetData.feelingsLevel >= 2)
            {
                return 0.198f;
            }
            return 0.2f;
        }
    }

    public static event UnityAction<bool> boredToggledEvent;

    public override void Reset()
    {        
        base.Reset();

        this._allowPatHead = true;
        // Stops any pending cooldown coroutine, which would otherwise flip the flag later on its
        // own.
        base.StopAllCoroutines();

        base.stateType = PetState.Bored;
    }

    public override void Init()
    {
        base.Init();

        BackgroundMusicController.PlayAudio(AudioCategory.Demotivated);
        
        if (base.debugMode)
        {
            Debug.Log("BoredomSystem :: amount of satisfaction needed " + base.requiredSatisfactionPoints);
        }

        MyPet.ai.SetCurrentState(PetState.Bored, false);

        base.StartNeedTimer(this._boredomTimer);

        if(BoredomSystem.boredToggledEvent != null)
        {
            BoredomSystem.boredToggledEvent(true);
        }
    }

    protected override void NeedTimerIsUp()
    {        

        MyPet.ai.DoDie(DiagnosisType.Boredom, false);

        if (BoredomSystem.boredToggledEvent != null)
        {
            BoredomSystem.boredToggledEvent(false);
        }
    }

    public void BoredomCheck(int satisfactionPoint)
    {
        // Pats ignored here start no cooldown.
        if (MyPet.ai.CheckState(PetState.Dead) || ClutterManager.generatingOfflinePoop)
        {            
            return;
        }

        // Outside boredom, a pat inside the cooldown window is fatal, and it also starts no new
        // cooldown.
        if (!MyPet.ai.CheckState(PetState.Bored) && !this._allowPatHead)
        {
            MyPet.ai.DoDie(DiagnosisType.Overpoke, false);

            if (BoredomSystem.boredToggledEvent != null)
            {
                BoredomSystem.boredToggledEvent(false);
            }
            return;
        }

        if (!MyPet.ai.CheckState(PetState.Bored))
        {            
            MyPet.ai.DoPoke();

            ScoreManager.AddScore(POINTS_PARTIAL, false);
        }
        else
        {
            base.StartNeedTimer(this._boredomTimer);
            
            // With 5 points required and 4 held, a 1-point pat reaches exactly 5 and satisfies the
            // pet. A 2-point pat makes 6 and kills it by overpoke.
            currentSatisfactionPoints += satisfactionPoint;

            if (base.debugMode)
            {
                Debug.Log(currentSatisfactionPoints + " VS " + base.requiredSatisfactionPoints);
            }

            if (base.currentSatisfactionPoints == base.requiredSatisfactionPoints)
            {
                TutorialManager.EndTutorialByType(TutorialType.Boredom);

                MyPet.ai.DoSatisfied();

                // Leaving Bored sends later pats to the non-bored branch above.
                MyPet.ai.SetCurrentState(PetState.Estatic, false);

                GameplayUIManager.HideBubble();

                ScoreManager.AddScore(POINTS_COMPLETION, true);

                if (BoredomSystem.boredToggledEvent != null)
                {
                    BoredomSystem.boredToggledEvent(false);
                }
            }
            else if (currentSatisfactionPoints > requiredSatisfactionPoints)
            {
                Debug.Log(currentSatisfactionPoints + " > " + base.requiredSatisfactionPoints);
                MyPet.ai.DoDie(DiagnosisType.Overpoke, false);

                if (BoredomSystem.boredToggledEvent != null)
                {
                    BoredomSystem.boredToggledEvent(false);
                }
            }
            else
            {
                MyPet.ai.DoPoke();
                ScoreManager.AddScore(POINTS_PARTIAL, true);
            }
        }

        // Every accepted pat opens the cooldown, replacing the one an earlier pat opened. The
        // coroutine waits before re-enabling, so clearing the flag after starting it still leaves
        // it false for the whole interval.
        if (_boredomRoutine != null)
        {
            base.StopCoroutine(_boredomRoutine);
        }
        _boredomRoutine = AllowPatHeadCoroutine();
        base.StartCoroutine(_boredomRoutine);
        this._allowPatHead = false;
    }

    private IEnumerator AllowPatHeadCoroutine()
    {
        yield return new WaitForSeconds(this._intervalBetweenPat);
        this._allowPatHead = true;
    }
    

    /// <summary>
    /// The instance is looked up in the scene once and then cached; it is null if none exists.
    /// </summary>
    public static BoredomSystem instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<BoredomSystem>();
            }

            return _instance;
        }
    }
}
