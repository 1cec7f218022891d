using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Registry of the need systems. While tutorials run, the next need is the current tutorial's
/// need; afterwards it is drawn among the enabled systems, weighted by NeedSystem.frequency.
/// Every NEXT_CYCLE_COUNT needs complete a cycle (each cycle adds 5 s to PetAI's wait), sickness
/// joins the draw once SICKNESS_CYCLE_COUNT cycles have passed since the last one and while the
/// pet can take a mutation, and the cycle count starts again CYCLE_RESET_SECONDS of real time
/// after its first cycle.
/// </summary>
public static class MechanicManager
{
    private const string PREF_CYCLE_COUNT = "CycleCount";
    private const string PREF_CYCLE_NEED_COUNT = "CycleNeedCount";
    private const string PREF_CYCLES_SINCE_SICKNESS = "CyclesSinceSickness";
    private const string PREF_CYCLE_RESET_TIME = "CycleResetTime";

    private static List<NeedSystem> _systems = new List<NeedSystem>();

    private static int _needCount;
    private static int _cyclesSinceSickness;
    private static DateTime _cycleResetTime;

    static MechanicManager()
    {
        cycleCount = PlayerPrefs.GetInt(PREF_CYCLE_COUNT, 0);
        _needCount = PlayerPrefs.GetInt(PREF_CYCLE_NEED_COUNT, 0);
        _cyclesSinceSickness = PlayerPrefs.GetInt(PREF_CYCLES_SINCE_SICKNESS, 0);
        _cycleResetTime = DateTimeUtils.GetPlayerPrefs(PREF_CYCLE_RESET_TIME, UnbiasedTime.Instance.Now());
    }

    public static int cycleCount { get; private set; }

    public static void AddSystem(NeedSystem system)
    {
        if (system == null || _systems.Contains(system))
            return;

        _systems.Add(system);
    }

    public static void RemoveSystem(NeedSystem system)
    {
        _systems.Remove(system);
    }

    /// <summary>
    /// Returns null when no system can be given. The chosen system is Reset before it is handed
    /// out, so its state type and counters are fresh for Init.
    /// </summary>
    public static NeedSystem GetRandomSystem()
    {
        NeedSystem system = null;

        if (!TutorialManager.areAllTutorialsCompleted)
            system = GetTutorialSystem(TutorialManager.GetCurrentTutorialType());

        // Tutorials without a need (Reward, End) fall through to the regular draw.
        if (system == null)
        {
            CheckCycleReset();
            system = DrawSystem();

            if (system != null && TutorialManager.areAllTutorialsCompleted)
                CountNeed(system);
        }

        if (system == null)
        {
            Debug.LogWarning("MechanicManager:GetRandomSystem - no enabled system");
            return null;
        }

        system.Reset();
        return system;
    }

    /// <summary>
    /// Resets every registered system (after a revive).
    /// </summary>
    public static void Reset()
    {
        foreach (NeedSystem system in _systems)
        {
            if (system != null)
                system.Reset();
        }
    }

    /// <summary>
    /// Stops the need that is running, if any. A dead pet keeps its state and only the need's
    /// timers stop; a live one (poop burst) drops the need and waits for the next one.
    /// </summary>
    public static void StopSystem()
    {
        if (MyPet.ai == null || MyPet.ai.currentNeed == null)
            return;

        if (MyPet.ai.CheckState(PetState.Dead))
            MyPet.ai.currentNeed.StopRunning();
        else
            MyPet.ai.DoNormalState();
    }

    /// <summary>
    /// Shows or hides every machine: food tube, shower, light switch and syringe.
    /// </summary>
    public static void ToggleMachines(bool isOn)
    {
        FoodTubeController.instance.Toggle(isOn);
        ShowerController.instance.Toggle(isOn);
        LightBulbController.instance.Toggle(isOn);
        SyringeController.instance.Toggle(isOn);
    }

    public static void ResetCycleCounter()
    {
        cycleCount = 0;
        _needCount = 0;
        _cyclesSinceSickness = 0;
        _cycleResetTime = UnbiasedTime.Instance.Now();
        Write();
    }

    private static NeedSystem GetTutorialSystem(TutorialType tutorialType)
    {
        foreach (NeedSystem system in _systems)
        {
            if (system == null)
                continue;

            switch (tutorialType)
            {
                case TutorialType.Boredom:
                    if (system is BoredomSystem) return system;
                    break;
                case TutorialType.Hygene:
                    if (system is HygeneSystem) return system;
                    break;
                case TutorialType.Sleep:
                    if (system is SleepSystem) return system;
                    break;
                case TutorialType.Hunger:
                    if (system is HungerSystem) return system;
                    break;
                case TutorialType.Sickness:
                    if (system is SyringeSystem) return system;
                    break;
            }
        }
        return null;
    }

    /// <summary>
    /// Weighted draw: a system with frequency 2 comes up twice as often as one with 1; frequency 0
    /// or less leaves it out.
    /// </summary>
    private static NeedSystem DrawSystem()
    {
        List<NeedSystem> candidates = new List<NeedSystem>();
        int totalFrequency = 0;
        foreach (NeedSystem system in _systems)
        {
            if (system == null || !system.isEnabled || system.frequency <= 0)
                continue;

            if (system is SyringeSystem && (_cyclesSinceSickness < Constants.SICKNESS_CYCLE_COUNT || !MutationManager.mutatable))
                continue;

            candidates.Add(system);
            totalFrequency += system.frequency;
        }

        if (totalFrequency <= 0)
            return null;

        int pick = UnityEngine.Random.Range(0, totalFrequency);
        foreach (NeedSystem system in candidates)
        {
            pick -= system.frequency;
            if (pick < 0)
                return system;
        }
        return null;
    }

    private static void CountNeed(NeedSystem system)
    {
        if (system is SyringeSystem)
            _cyclesSinceSickness = 0;

        _needCount++;
        if (_needCount >= Constants.NEXT_CYCLE_COUNT)
        {
            _needCount = 0;
            // The hour before the count starts again runs from the first cycle.
            if (cycleCount == 0)
                _cycleResetTime = UnbiasedTime.Instance.Now().AddSeconds(Constants.CYCLE_RESET_SECONDS);
            cycleCount++;
            _cyclesSinceSickness++;
        }
        Write();
    }

    private static void CheckCycleReset()
    {
        if (cycleCount > 0 && TimeManager.CompareSeconds(_cycleResetTime, UnbiasedTime.Instance.Now()) <= 0)
        {
            Debug.LogFormat("MechanicManager:CheckCycleReset - cycleCount={0} back to 0", cycleCount);
            cycleCount = 0;
            Write();
        }
    }

    private static void Write()
    {
        PlayerPrefs.SetInt(PREF_CYCLE_COUNT, cycleCount);
        PlayerPrefs.SetInt(PREF_CYCLE_NEED_COUNT, _needCount);
        PlayerPrefs.SetInt(PREF_CYCLES_SINCE_SICKNESS, _cyclesSinceSickness);
        DateTimeUtils.SetPlayerPrefs(PREF_CYCLE_RESET_TIME, _cycleResetTime);
    }
}
