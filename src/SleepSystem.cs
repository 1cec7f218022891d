/*
 * Runs the sleep need as a chain of timed phases driven by the light. While the pet is Tired, the
 * need countdown ends in Insomnia unless the light goes off. Once the light is off, the pet sleeps
 * and SleepCoroutine counts seconds. It then wakes, and the light must come back on within
 * SECONDS_AWAKENING or the pet dies of Hypersomnia. Turning the light on too early, or off in any
 * other state, brings death or a SECONDS_AFRAID scare. LightBulbController feeds each switch
 * change into SleepCheck, and pause and resume handle only the timer that belongs to the current
 * state.
 */
using UnityEngine;

public class SleepSystem : NeedSystem
{
    private const int POINTS_PARTIAL = 1;
    private const int POINTS_COMPLETION = 10;
    private const float SECONDS_AWAKENING = 4;
    private const float SECONDS_AFRAID = 4;

    /// <summary>
    /// Whole seconds slept. Init resets it, but pausing does not, so a resumed sleep counts on from
    /// it.
    /// </summary>
    private float _secondsSlept;
    /// <summary>
    /// The remaining awakening time recorded by AwakeCoroutine, used to resume that countdown.
    /// </summary>
    private float _secondsHypersomniaLeft;

    private System.Collections.IEnumerator _sleepCoroutine;
    private System.Collections.IEnumerator _awakeCoroutine;
    private System.Collections.IEnumerator _afraidCoroutine;
    
    public override void Reset()
    {
        base.Reset();

        // This also stops the sleep, awake and afraid coroutines, not just the need countdown.
        StopAllCoroutines();

        stateType = PetState.Tired;
    }

    public override void Init()
    {
        base.Init();
        if (debugMode)
        {
            Debug.Log("SleepSystem :: amount of sleep needed in seconds " + requiredSatisfactionPoints);
        }

        LightBulbController.instance.Toggle();
        MyPet.ai.DoTired();

        StopAllCoroutines();

        // Time allowed to turn the light off: 7 s by default, 8.1 s at sleep level 1 or 2, and
        // 8.25 s at level 3 or more.
        float amountTime = 7f;

        if (PetData.sleepLevel >= 3)
        {
            amountTime = 8.25f;
        }
        else if (PetData.sleepLevel >= 1)
        {
            amountTime = 8.1f;
        }

        StartNeedTimer(amountTime);

        _secondsSlept = 0f;
        _secondsHypersomniaLeft = 0f;

        // If the light is already off when the need starts, SleepCheck runs as if the switch had
        // just been turned off.
        if (!LightBulbController.lightOn)
        {
            SleepCheck(false);
        }
    }

    protected override void NeedTimerIsUp()
    {
        MyPet.ai.DoDie(DiagnosisType.Insomnia);
    }

    public void SleepCheck(bool isLightOn)
    {
        // Light changes are ignored once the pet is dead or the game has ended.
        if (MyPet.ai.CheckState(PetState.Dead) || GameManager.gameEnd)
        {
            return;
        }

        // Awaken before fall asleep
        if (MyPet.ai.CheckState(PetState.Tired) && !isLightOn)
        {
            // With the light off while Tired, the need countdown stops and the sleep timer takes
            // over.
            StopNeedTimer();
            MyPet.ai.DoSleep();
            StartSleepTimer();
        }
        // Turn light on during sleep
        else if (MyPet.ai.CheckState(PetState.Asleep) && isLightOn)
        {
            MyPet.ai.DoDie(DiagnosisType.SleepDeprivation);
        }
        else if (MyPet.ai.CheckState(PetState.Awakening) && isLightOn)
        {
            TutorialManager.EndTutorialByType(TutorialType.Sleep);
            if (debugMode)
            {
                Debug.Log("SleepSystem:SleepCheck - pet will be awaken and satisfied");
            }
            // Light on after waking completes the need: it gives the completion score, satisfies
            // the pet and hides the switch.
            ScoreManager.AddScore(POINTS_COMPLETION);
            MyPet.ai.DoSatisfied();
            LightBulbController.instance.Toggle(false);
        }
        else if (!isLightOn)
        {
            // Light off in any other state makes the pet afraid; it dies after SECONDS_AFRAID
            // unless the light returns.
            MyPet.ai.DoAfraid();
            StartAfraidTimer();
        }
        else if (isLightOn)
        {
            // Light on in any other state calms the pet and cancels the afraid countdown.
            MyPet.ai.DoNormal();
            StopAfraidTimer();
        }
    }
    
    /// <summary>
    /// How long the pet will sleep. After sleep, it wakes up and waits for the light to be turned on.
    /// </summary>
    /// <returns>The coroutine.</returns>
    private System.Collections.IEnumerator SleepCoroutine()
    {
        if (debugMode)
        {
            Debug.LogFormat("SleepSystem:SleepCoroutine - _requiredSatisfactionPoints={0}", requiredSatisfactionPoints);
        }

        while (true)
        {
            yield return new WaitForSeconds(1f);
            _secondsSlept++;
            ScoreManager.AddScore(POINTS_PARTIAL);

            // The loop breaks only once the count exceeds the target. With a target of 3, ticks 1
            // to 3 continue and tick 4 breaks, so the pet sleeps 4 seconds and scores 4 points.
            if (_secondsSlept > requiredSatisfactionPoints)
            {
                break;
            }
        }

        MyPet.ai.DoWakeUp();
        StartAwakeTimer(SECONDS_AWAKENING);
    }

    /// <summary>
    /// The coroutine of awakening.
    /// Pet dies if the light is not turned on during `targetTime`.
    /// </summary>
    private System.Collections.IEnumerator AwakeCoroutine(float targetTime)
    {
        float deltaTime = targetTime;

        while (deltaTime > 0)
        {
            yield return new WaitForSeconds(1f);

            // As in the base countdown, the value is stored before the decrement; 4 s records 4,
            // 3, 2 and 1 before the pet dies.
            _secondsHypersomniaLeft = deltaTime;

            deltaTime--;
        }

        MyPet.ai.DoDie(DiagnosisType.Hypersomnia);
    }

    /// <summary>
    /// The coroutine of being afraid. Pet dies if the light is not turned on during the interval.
    /// </summary>
    private System.Collections.IEnumerator AfraidCoroutine()
    {
        yield return new WaitForSeconds(SECONDS_AFRAID);

        MyPet.ai.DoDie(DiagnosisType.Nyctophobia);
    }

    public override void PauseNeedTimer()
    {
        // isPaused is set even when no branch matches, so the next ResumeNeedTimer still runs its
        // checks.
        isPaused = true;

        if (MyPet.ai.CheckState(PetState.Tired))
        {
            Debug.LogFormat("SleepSystem:PauseNeedTimer - secondsNeedLeft={0}", secondsNeedLeft);
            StopNeedTimer();
        }
        else if (MyPet.ai.CheckState(PetState.Asleep))
        {
            Debug.LogFormat("SleepSystem:PauseNeedTimer - _sleepTime={0}", _secondsSlept);
            StopSleepTimer();
        }
        else if (MyPet.ai.CheckState(PetState.Awakening))
        {
            Debug.LogFormat("SleepSystem:PauseNeedTimer - _deltaAwakeningTime={0}", _secondsHypersomniaLeft);
            StopAwakeTimer();
        }
    }

    public override void ResumeNeedTimer()
    {
        if (!isPaused)
        {
            return;
        }

        isPaused = false;

        if (MyPet.ai.CheckState(PetState.Tired))
        {
            Debug.LogFormat("SleepSystem:ResumeNeedTimer - secondsLeft={0}", secondsNeedLeft);
            StartNeedTimer(secondsNeedLeft);
        }
        else if (MyPet.ai.CheckState(PetState.Asleep))
        {
            Debug.LogFormat("SleepSystem:ResumeNeedTimer - _sleepTime={0}", _secondsSlept);
            // The sleep loop restarts, and because _secondsSlept is kept, it counts on from where
            // it stopped.
            StartSleepTimer();
        }
        else if (MyPet.ai.CheckState(PetState.Awakening))
        {
            Debug.LogFormat("SleepSystem:ResumeNeedTimer - _deltaAwakeningTime={0}", _secondsHypersomniaLeft);
            // The awakening countdown resumes from the last value AwakeCoroutine recorded.
            StartAwakeTimer(_secondsHypersomniaLeft);
        }
    }

    #region Coroutines - start, stop

    private void StartSleepTimer()
    {
        // The enumerator is kept so StopSleepTimer can stop this exact run.
        _sleepCoroutine = SleepCoroutine();
        StartCoroutine(_sleepCoroutine);
    }

    private void StopSleepTimer()
    {
        if (_sleepCoroutine != null)
        {
            StopCoroutine(_sleepCoroutine);
        }
    }

    private void StartAwakeTimer(float targetTime)
    {
        _awakeCoroutine = AwakeCoroutine(targetTime);
        StartCoroutine(_awakeCoroutine);
    }

    private void StopAwakeTimer()
    {
        if (_awakeCoroutine != null)
        {
            StopCoroutine(_awakeCoroutine);
        }
    }

    private void StartAfraidTimer()
    {
        _afraidCoroutine = AfraidCoroutine();
        StartCoroutine(_afraidCoroutine);
    }

    private void StopAfraidTimer()
    {
        if (_afraidCoroutine != null)
        {
            StopCoroutine(_afraidCoroutine);
        }
    }

    #endregion
    
    private static SleepSystem _instance;

    /// <summary>
    /// Lazily found in the scene; LightBulbController checks it for null before forwarding light
    /// changes.
    /// </summary>
    public static SleepSystem instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<SleepSystem>();
            }

            return _instance;
        }
    }
}
