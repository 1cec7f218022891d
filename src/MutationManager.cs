/*
 * Keeps the pet's finished mutations and its pending mutation seeds in static lists. Both are
 * saved to PlayerPrefs as indexed string keys plus a count, and static events fire as seeds are
 * added, tick down and complete. On Start a coroutine rebuilds the body from the saved entries one
 * at a time, between the loading-started and loading-finished events. Every second each pending
 * seed is checked against an unbiased clock. An expired seed in the Game state is finished: its
 * mutation is spawned, its controller is removed and destroyed, achievements are reported and the
 * seed keys are rewritten. The caps on mutations and seeds come from LevelManager.petLevel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class MutationManager : MonoBehaviour
{
    /// <summary>
    /// Listeners get the seed and its remaining time, computed as completeDateTime minus
    /// UnbiasedTime.Instance.Now(), so the value can be negative.
    /// </summary>
    public static event UnityAction<MutationSeed, TimeSpan> newMutationAddedEvent;
    public static event UnityAction<MutationSeed, TimeSpan> mutationUpdatedEvent;
    public static event UnityAction<MutationSeed> mutationCompletedEvent;

    public static event UnityAction loadingStartedEvent;
    public static event UnityAction loadingFinishedEvent;

    private const string PREF_APPLIED_MUTATION_COUNT = "AppliedMutationCount";

    private const string PREF_MUTATION_SEED_COUNT = "MutationSeedCount";
    private const string PREF_MUTATION_SEED = "MutationSeed";
    private const string PREF_MUTATION_COUNT = "MutationCount";
    private const string PREF_MUTATION = "Mutation";

    /// <summary>
    /// Kept only in memory. It is raised in AddMutation and lowered, never below zero, in
    /// RemoveMutation. Neither Reset nor RemoveAll touches it.
    /// </summary>
    public static int headMutationCount { get; private set; }
    /// <summary>
    /// Cleared at the start of every per-second tick, then set again if any seed has 10 seconds or
    /// less left.
    /// </summary>
    public static bool imminentMutation { get; private set; }

    public static bool areAllMutationSameSpecies = true;

    /// <summary>
    /// Worked values: petLevel 0 or 1 gives 2, level 2 gives 14, and level 3 gives 20.
    /// </summary>
    public static int maxMutation
    {
        get
        {
            //Divides the mutation wall to be 6 for each pet level
            return LevelManager.petLevel <= 1
                ? 2
                : 2 + LevelManager.petLevel * 6;
        }
    }

    /// <summary>
    /// Reads and writes PlayerPrefs on every access rather than caching, defaulting to 0 when the
    /// key is absent.
    /// </summary>
    public static int appliedMutationCount
    {
        get { return PlayerPrefs.GetInt(PREF_APPLIED_MUTATION_COUNT, 0); }
        set { PlayerPrefs.SetInt(PREF_APPLIED_MUTATION_COUNT, value); }
    }

    public static int mutationCount
    {
        get { return _mutations.Count; }
    }

    /// <summary>
    /// Pending seeds are not counted. For example, two finished Limb mutations give 3.
    /// </summary>
    public static int limbMutationCount
    {
        get
        {
            int count = 1; //The base model root counts as 1 already, as it is a "Limb" type.
            foreach(Mutation mutation in _mutations)
            {
                if(mutation.data.type == MutationType.Limb)
                    count++;
            }
            return count;
        }
    }

    public static int mutationSeedCount { get { return _seedControllers.Count; } }

    /// <summary>
    /// Finished mutations and pending seeds both count against the cap. At level 1, one mutation
    /// plus one seed gives 2 &lt; 2, which is false.
    /// </summary>
    public static bool mutatable
    {
        get { return mutationCount + mutationSeedCount < maxMutation; }
    }

    public static bool hasReachedMaxMutationSeed
    {
        get { return mutationSeedCount >= currentMaxMutationSeed; }
    }

    /// <summary>
    /// Level 1 allows 1 seed and level 2 allows 2. Level 0, negative levels and level 3 or above
    /// all allow 3.
    /// </summary>
    public static int currentMaxMutationSeed
    {
        get {
            return LevelManager.petLevel > 0 && LevelManager.petLevel <= 2
                ? LevelManager.petLevel
                : 3;
        }
    }


    /// <summary>
    /// Static lists shared by every instance, which outlive the component. List order matches the
    /// numeric suffix of the saved keys.
    /// </summary>
    private static List<Limb> _limbs = new List<Limb>();
    private static List<Mutation> _mutations = new List<Mutation>();
    private static List<MutationSeedController> _seedControllers = new List<MutationSeedController>();


    /// <summary>
    /// Paired with OnDisable so the tick and notification handlers run only while this component is
    /// enabled.
    /// </summary>
    private void OnEnable()
    {
        NotificationLocalManager.scheduleNotificationsEvent += ScheduleNotification;
        TimeManager.secondPassedEvent += UpdateMutationSeeds;
    }

    void Start()
    {
        StartCoroutine(GrowingBodyCoroutine());
    }

    void OnDisable()
    {
        NotificationLocalManager.scheduleNotificationsEvent -= ScheduleNotification;
        TimeManager.secondPassedEvent -= UpdateMutationSeeds;
    }

    /// <summary>
    /// Each delete loop walks indices from 0 and stops at the first absent key.
    /// </summary>
    public static void Reset()
    {
        appliedMutationCount = 0;

        _mutations.Clear();
        _limbs.Clear();
        _seedControllers.Clear();

        PlayerPrefs.DeleteKey(PREF_MUTATION_SEED_COUNT);
        for(int i = 0; PlayerPrefs.HasKey(PREF_MUTATION_SEED + i); i++)
        {
            PlayerPrefs.DeleteKey(PREF_MUTATION_SEED + i);
        }

        PlayerPrefs.DeleteKey(PREF_MUTATION_COUNT);
        for(int i = 0; PlayerPrefs.HasKey(PREF_MUTATION + i); i++)
        {
            PlayerPrefs.DeleteKey(PREF_MUTATION + i);
        }
    }

    /// <summary>
    /// The pet's rigidbody is made kinematic inside the mutation loop and released only after both
    /// loops. With zero saved mutations it is never set kinematic, but it is still released.
    /// </summary>
    private IEnumerator GrowingBodyCoroutine()
    {
        if(loadingStartedEvent != null) loadingStartedEvent();
        int numMutations = PlayerPrefs.GetInt(PREF_MUTATION_COUNT);
        for(int i = 0; i < numMutations; i++)
        {
            MyPet.rb.isKinematic = true;
            string rawData = PlayerPrefs.GetString(PREF_MUTATION + i);
            Mutation m = new Mutation(rawData);
            // Entries whose parsed data is null are skipped, so one bad entry does not stop the
            // rest of the rebuild.
            if(m.data == null)
            {
                Debug.LogWarningFormat("MutationManager:GrowingBodyCoroutine - m.data=null: rawData={0}", rawData);
                continue;
            }
            Limb.InstantiateMutation(m, false);
            // Each restored item waits 0.3 seconds, so ten saved entries take about 3 seconds,
            // plus a final 0.5 seconds before loading finishes.
            yield return new WaitForSeconds(0.3f);
        }
        int numMutationSeeds = PlayerPrefs.GetInt(PREF_MUTATION_SEED_COUNT, 0);
        for(int i = 0; i < numMutationSeeds; i++)
        {
            string rawData = PlayerPrefs.GetString(PREF_MUTATION_SEED + i);
            MutationSeed ms = new MutationSeed(rawData);
            if(ms.data == null) continue;
            Limb.InstantiateMutation(ms, false);
            yield return new WaitForSeconds(0.3f);
        }
        MyPet.rb.isKinematic = false;
        MyPet.petMovement.Reset();
        yield return new WaitForSeconds(0.5f);
        if(loadingFinishedEvent != null) loadingFinishedEvent();
    }

    public static int GetBodyPartRarityCount(MutationType mutationType, Rarity rarity)
    {
        int count = 0;
        for(int i = 0; i < mutationCount; i++)
        {
            Mutation m = _mutations[i];
            if(m.data.type == mutationType && m.data.rarity == rarity)
                count++;
        }
        return count;
    }

    /// <summary>
    /// WriteMutations rewrites indices 0 to count-1 and the new count. The old last key stays
    /// behind, but loading reads only up to the stored count, so it is ignored.
    /// </summary>
    public static void RemoveMutation(Mutation mutation)
    {
        _mutations.Remove(mutation);
        if(mutation.data.type == MutationType.Head)
            headMutationCount = Mathf.Max(0, headMutationCount - 1);
        WriteMutations();
    }

    /// <summary>
    /// Every change made through this writer also calls ClutterManager.UpdateMaxPoop.
    /// </summary>
    private static void WriteMutations()
    {
        for(int i = 0; i < mutationCount; i++)
        {
            PlayerPrefs.SetString(PREF_MUTATION + i, _mutations[i].playerPrefsString);
        }
        PlayerPrefs.SetInt(PREF_MUTATION_COUNT, mutationCount);
        
        ClutterManager.UpdateMaxPoop();
    }

    public static void AddLimb(Limb limb)
    {
        _limbs.Add(limb);
    }

    /// <summary>
    /// The particle, save and zoom all happen before the type switch. Limb handbook updates happen
    /// in FinishMutationSeed instead.
    /// </summary>
    public static void AddMutation(Mutation m)
    {
        _mutations.Add(m);
        LimbRoot.PlayMutationParticle();
        WriteMutations();

        if(CameraZoom.instance != null)
            CameraZoom.instance.ChangeZoom(9 + (mutationCount / 6));

        switch(m.data.type)
        {
            case MutationType.Head:
                headMutationCount++;
                HandBookManager.UpdateHandbook(HandbookType.Head);
                break;
            case MutationType.Leg:
                HandBookManager.UpdateHandbook(HandbookType.Leg);
                break;
            case MutationType.Wing:
                HandBookManager.UpdateHandbook(HandbookType.Wing);
                break;
        }
    }

    /// <summary>
    /// While any seed is pending, only the newest seed is a candidate. Otherwise the newest
    /// finished mutation is. Every limb is checked, and whichever limb has it attached detaches it.
    /// </summary>
    public static void RemoveLastMutation()
    {
        foreach(Limb limb in _limbs)
        {
            if(mutationSeedCount > 0)
            {
                MutationSeedController lastMutationSeed = _seedControllers[mutationSeedCount - 1];
                if(limb.IsAttached(lastMutationSeed.mutationSeed))
                {
                    limb.DetachMutation(lastMutationSeed.mutationSeed);
                }
            }
            else if(mutationCount > 0)
            {
                Mutation lastMutation = _mutations[mutationCount - 1];
                if(limb.IsAttached(lastMutation))
                {
                    limb.DetachMutation(lastMutation);
                }
            }
        }
    }

    /// <summary>
    /// A prompt to enable mutation reminders appears on every seed added while they are off.
    /// </summary>
    public static void AddMutationSeed(MutationSeedController controller)
    {
        _seedControllers.Add(controller);
        MutationSeed mutationSeed = controller.mutationSeed;
        TimeSpan remainingTime = mutationSeed.completeDateTime - UnbiasedTime.Instance.Now();
        if(newMutationAddedEvent != null) newMutationAddedEvent(mutationSeed, remainingTime);
        WriteMutationSeeds();

        if(!NotificationLocalManager.isNotificationMutationLocalEnabled)
        {
            UIMessageBox.DoShowNotification(
                "Would you like to receive a reminder when your pet's mutation is completed?",
                SettingManager.ToggleMutationNotification
            );
        }
    }

    /// <summary>
    /// Iterates backward because FinishMutationSeed removes controllers from _seedControllers, and
    /// going in reverse keeps the lower indices still to be visited valid.
    /// </summary>
    private void UpdateMutationSeeds()
    {
        imminentMutation = false;
        if(mutationSeedCount <= 0)
            return;

        for(int i = mutationSeedCount - 1; i >= 0; i--)
        {
            CheckMutationSeed(_seedControllers[i]);
        }
    }

    private void CheckMutationSeed(MutationSeedController seedController)
    {
        MutationSeed mutationSeed = seedController.mutationSeed;
        TimeSpan remainingTime = mutationSeed.completeDateTime - UnbiasedTime.Instance.Now();
        if(remainingTime.TotalSeconds <= 10)
            imminentMutation = true;
        // Outside the Game state an expired seed is not finished. Instead it keeps sending
        // mutationUpdatedEvent with a zero or negative remaining time until the state is Game
        // again.
        if(remainingTime.TotalSeconds <= 0 && StateManager.Compare(State.Game))
        {
            FinishMutationSeed(seedController);
        }
        else
        {
            if(mutationUpdatedEvent != null) mutationUpdatedEvent(mutationSeed, remainingTime);
        }
    }

    /// <summary>
    /// The price is mutationCostValue coins. When the player cannot afford it, a not-enough-money
    /// box is shown and nothing changes.
    /// </summary>
    public static void BuyFinishMutationSeed(MutationSeed mutationSeedData)
    {
        Cost mutationCost = new Cost(CurrencyType.Coin, mutationSeedData.mutationCostValue);
        if(!MoneyManager.CheckCost(mutationCost))
        {
            UIMessageBox.DoShowNotEnoughMoney(mutationCost);
            return;
        }
        MoneyManager.SpendCurrency(mutationCost);
        MutationSeedController mutationSeedController = GetMutationSeed(mutationSeedData);
        FinishMutationSeed(mutationSeedController);
    }

    /// <summary>
    /// Null is ignored. The mutation is spawned before the seed visual is removed, and the
    /// controller leaves the list before mutationCompletedEvent, so listeners already see the lower
    /// seed count.
    /// </summary>
    private static void FinishMutationSeed(MutationSeedController seedController)
    {
        if(seedController == null)
            return;

        PlayGameGameManager.ReportAchievements(AchievementName.Mutations, 1);

        Limb.InstantiateMutation(seedController.mutationSeed, true);
        Limb.RemoveMutationSeed(seedController.mutationSeed);

        _seedControllers.Remove(seedController);
        if(mutationCompletedEvent != null) mutationCompletedEvent(seedController.mutationSeed);

        switch(seedController.mutationSeed.data.type)
        {
            case MutationType.Limb:
                HandBookManager.UpdateHandbook(HandbookType.Limb);
                PlayGameGameManager.ReportAchievements(AchievementName.LimbMutations, 1);
                break;
            case MutationType.Wing:
                PlayGameGameManager.ReportAchievements(AchievementName.WingMutations, 1);
                break;
            case MutationType.Leg:
                PlayGameGameManager.ReportAchievements(AchievementName.LegMutations, 1);
                break;
            case MutationType.Head:
                PlayGameGameManager.ReportAchievements(AchievementName.HeadMutations, 1);
                break;
        }

        // Destroy only queues removal of the GameObject, so seedController stays readable for the
        // lines after it.
        Destroy(seedController.gameObject);

        appliedMutationCount = appliedMutationCount + 1;

        AlbumManager.MutationScreenshotCheck();

        WriteMutationSeeds();
    }

    /// <summary>
    /// Unlike FinishMutationSeed, this neither destroys the GameObject, reports achievements nor
    /// raises appliedMutationCount. The completion event fires while the seed is still in the list.
    /// </summary>
    public static void RemoveMutationSeed(MutationSeed mutationSeedData)
    {
        MutationSeedController seedController = GetMutationSeed(mutationSeedData);
        if(seedController == null)
            return;

        if(mutationCompletedEvent != null) mutationCompletedEvent(mutationSeedData);
        _seedControllers.Remove(seedController);

        WriteMutationSeeds();
    }

    /// <summary>
    /// Like WriteMutations, a key left past the new count stays in PlayerPrefs but is not read back
    /// on load.
    /// </summary>
    private static void WriteMutationSeeds()
    {
        for(int i = 0; i < mutationSeedCount; i++)
        {
            MutationSeed mutationSeed = _seedControllers[i].mutationSeed;
            PlayerPrefs.SetString(PREF_MUTATION_SEED + i, mutationSeed.seedPlayerPrefsString);
        }
        PlayerPrefs.SetInt(PREF_MUTATION_SEED_COUNT, mutationSeedCount);
    }

    /// <summary>
    /// The object casts force reference comparison, bypassing any overloaded ==. The first matching
    /// controller is returned, or null if none matches.
    /// </summary>
    public static MutationSeedController GetMutationSeed(MutationSeed mutationSeed)
    {
        foreach(MutationSeedController seedController in _seedControllers)
        {
            if((object)seedController.mutationSeed == (object)mutationSeed)
                return seedController;
        }
        return null;
    }

    /// <summary>
    /// Seeds with under an hour left get no reminder. Each fire time adds the remaining duration,
    /// measured on the unbiased clock, to the device clock's DateTime.Now.
    /// </summary>
    private void ScheduleNotification()
    {
        if(!NotificationLocalManager.isNotificationMutationLocalEnabled)
            return;

        foreach(MutationSeedController seedController in _seedControllers)
        {
            MutationSeed mutationSeed = seedController.mutationSeed;
            TimeSpan remainingTime = mutationSeed.completeDateTime - UnbiasedTime.Instance.Now();
            if(remainingTime.TotalHours < 1)
                continue;

            DateTime completeTime = DateTime.Now.AddSeconds(remainingTime.TotalSeconds);

            NotificationLocalManager.ScheduleFixedTimeNotifications(
                "Mutation Complete",
                string.Format("Mutation complete {0}", mutationSeed.data.name),
                completeTime
            );
        }
    }

    /// <summary>
    /// Clears finished mutations only. Seeds, headMutationCount and appliedMutationCount are
    /// untouched, and WriteMutations and ClutterManager.UpdateMaxPoop are not called.
    /// </summary>
    public static void RemoveAll()
    {
        for(int i = 0; i < mutationCount; i++)
        {
            PlayerPrefs.DeleteKey(PREF_MUTATION + i);
        }
        _mutations.Clear();
        PlayerPrefs.DeleteKey(PREF_MUTATION_COUNT);
    }
}
