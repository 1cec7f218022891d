/*
 * The base for pet needs. Awake registers an enabled system with MechanicManager, and OnDestroy
 * removes it. Init picks a random satisfaction target and sets the pet's state. StartNeedTimer
 * then runs a one-second-tick countdown whose end calls the overridable NeedTimerIsUp. Pause and
 * resume stop the countdown and restart it from the last recorded secondsNeedLeft.
 */
using System;
using UnityEngine;

public class NeedSystem : MonoBehaviour
{
    public bool debugMode;
    public bool isEnabled = true;

    public PetState stateType = PetState.Normal;

    public int maxRequiredSatisfactionPoints = 3;
    public int minRequiredSatisfactionPoints = 1;
    public int frequency = 1;
    protected bool isPaused;
    protected int requiredSatisfactionPoints;
    protected int currentSatisfactionPoints;

    protected float secondsNeedLeft;
    protected System.Collections.IEnumerator startNeedCoroutine;

    private void Awake()
    {
        if (isEnabled)
        {
            MechanicManager.AddSystem(this);
        }
    }

    private void OnDestroy()
    {
        if (isEnabled)
        {
            MechanicManager.RemoveSystem(this);
        }
    }

    public virtual void Reset()
    {
        requiredSatisfactionPoints = 0;
        currentSatisfactionPoints = 0;
    }

    public virtual void Init()
    {
        // The int overload of Random.Range excludes its upper bound, hence the +1; with the
        // defaults 1 and 3 the result is 1, 2 or 3.
        requiredSatisfactionPoints = UnityEngine.Random.Range(minRequiredSatisfactionPoints, maxRequiredSatisfactionPoints + 1);
        currentSatisfactionPoints = 0;

        StopAllCoroutines();

        MyPet.ai.SetCurrentState(stateType);
    }

    protected virtual System.Collections.IEnumerator StartNeedCoroutine(float seconds)
    {
        float deltaTime = seconds;

        // Tracing 2.5 s: after each one-second wait secondsNeedLeft records 2.5, then 1.5, then
        // 0.5, and deltaTime reaches -0.5, so NeedTimerIsUp runs after three seconds. The value is
        // stored before the decrement.
        while (deltaTime > 0)
        {
            yield return new WaitForSeconds(1f);

            secondsNeedLeft = deltaTime;

            deltaTime--;
        }

        NeedTimerIsUp();
    }

    protected virtual void NeedTimerIsUp()
    {
    }

    public virtual void PauseNeedTimer()
    {
        Debug.LogFormat("{0}:PauseNeedTimer - secondsNeedLeft={1}", GetType(), secondsNeedLeft);
        isPaused = true;

        StopNeedTimer();
    }

    public virtual void ResumeNeedTimer()
    {
        if (!isPaused)
        {
            return;
        }

        Debug.LogFormat("{0}:ResumeNeedTimer - secondsNeedLeft={1}", GetType(), secondsNeedLeft);
        isPaused = false;

        // When no tick has been recorded yet, or the count is used up, nothing is restarted.
        if (secondsNeedLeft <= 0)
        {
            return;
        }

        StartNeedTimer(secondsNeedLeft);
    }

    protected void StartNeedTimer(float targetTime)
    {
        // Only the need the pet is currently working on may run a countdown; calls for any other
        // need are ignored.
        if (MyPet.ai.currentNeed != this)
        {
            return;
        }

        isPaused = false;

        // If we already have a timer going, we need to stop it
        StopNeedTimer();

        startNeedCoroutine = StartNeedCoroutine(targetTime);
        StartCoroutine(startNeedCoroutine);
    }

    protected void StopNeedTimer()
    {
        if (startNeedCoroutine != null)
        {
            StopCoroutine(startNeedCoroutine);
        }
    }

    public virtual void NeedFullfiled()
    {
        MyPet.ai.DoSatisfied();
    }

    public void StopRunning()
    {
        // The reference is cleared so a later StopNeedTimer has nothing to stop.
        startNeedCoroutine = null;

        StopAllCoroutines();
    }

    public override string ToString()
    {
        return string.Format("[{0} - name={1}]", GetType(), name);
    }
}
