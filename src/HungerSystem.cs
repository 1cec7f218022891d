/*
 * Runs the hunger need. Init lets the base class pick how much food is required, shows the food
 * tube, puts the pet in the Hungry state and starts a starvation countdown that kills the pet when
 * it runs out. Each piece of food then goes through HungerCheck, which adds its size to the
 * satisfaction points and its type to a diet balance. The result is death, satisfaction, or a
 * partial feed that restarts the countdown. Timer length and the allowed diet swing both grow with
 * the stomach upgrade level in PetData.
 */
using System.Collections;
using UnityEngine;

public class HungerSystem : NeedSystem
{
    private const int POINTS_PARTIAL = 1;
    private const int POINTS_COMPLETION = 10;

    private IEnumerator starvationRoutine;
    
    /// <summary>
    /// Running sum of the eaten food types cast to int; a feed must leave it within plus or minus
    /// maxBalanceDietIndex.
    /// </summary>
    private int _balanceDietIndex;

    /// <summary>
    /// The allowed diet swing is 1 by default and 2 from stomach level 2 upward.
    /// </summary>
    private int maxBalanceDietIndex
    {
        get
        {
            if (PetData.stomachLevel >= 2)
            {
                return 2;
            }

            return 1;
        }
    }

    /// <summary>
    /// Seconds before starvation: 10 at stomach level 0, 11 at levels 1 and 2, and 12.5 at level 3
    /// or more.
    /// </summary>
    private float _starvationTime
    {
        get
        {
            if (PetData.stomachLevel >= 3)
            {
                return 12.5f;
            }
            else if (PetData.stomachLevel >= 1)
            {
                return 11;
            }
            
            return 10;
        }
    }

    public override void Reset()
    {
        base.Reset();
        _balanceDietIndex = 0;
        StopCoroutine("StartNeedCoroutine");
        stateType = PetState.Hungry;
    }

    public override void Init()
    {
        base.Init();
        if (debugMode)
        {
            Debug.Log("HungerSystem :: amount of food needed " + requiredSatisfactionPoints);
        }

        FoodTubeController.instance.Toggle();
        MyPet.ai.SetCurrentState(PetState.Hungry);
        // StartNeedTimer does nothing unless this system is the pet's currentNeed.
        StartNeedTimer(_starvationTime);
    }

    protected override void NeedTimerIsUp()
    {
        MyPet.ai.DoDie(DiagnosisType.Starvation);
    }

    public void HungerCheck(FoodController food)
    {
        if (!MyPet.ai.CheckState(PetState.Hungry))
        {
            MyPet.ai.DoEat(food);
            MyPet.ai.DoDie(DiagnosisType.Bloated);
            return;
        }

        currentSatisfactionPoints += food.foodSize;
        _balanceDietIndex += (int)food.foodType;

        // The balance is checked before the amount, so an imbalance kills the pet even when the
        // food would have filled it exactly. For example, at stomach level 0 two foods whose type
        // casts to 1 make the index 2, which exceeds 1.
        if (_balanceDietIndex > maxBalanceDietIndex || _balanceDietIndex < -maxBalanceDietIndex)
        {
            MyPet.ai.DoEat(food);
            GameplayUIManager.UpdateStatus("Imbalance Diet");
            MyPet.ai.DoDie(DiagnosisType.ImbalanceDiet);
        }
        else if (currentSatisfactionPoints == requiredSatisfactionPoints)
        {
            TutorialManager.EndTutorialByType(TutorialType.Hunger);
            MyPet.ai.DoEat(food);
            MyPet.ai.DoSatisfied();
            FoodTubeController.instance.Toggle(false);
            _balanceDietIndex = 0;
            GameplayUIManager.UpdateStatus("Full");
            GameplayUIManager.HideBubble();
            ScoreManager.AddScore(POINTS_COMPLETION);
            // The final bite adds the whole requirement to the poop meter, while each earlier bite
            // added only POINTS_PARTIAL.
            ClutterManager.UpdatePoopMeter(requiredSatisfactionPoints);
        }
        else if (currentSatisfactionPoints > requiredSatisfactionPoints)
        {
            MyPet.ai.DoEat(food);
            MyPet.ai.DoDie(DiagnosisType.Bloated);
        }
        else
        {
            MyPet.ai.DoEat(food);
            ScoreManager.AddScore(POINTS_PARTIAL);
            // Each partial feed restarts the starvation countdown from its full length.
            StartNeedTimer(_starvationTime);
            ClutterManager.UpdatePoopMeter(POINTS_PARTIAL);
        }
    }

    private IEnumerator DoPoopCoroutine()
    {
        int i = 0;
        while (i < requiredSatisfactionPoints)
        {
            yield return new WaitForSeconds(0.3f);
            MyPet.ai.DoRandomPoop();

            i++;
        }
    }

    private static HungerSystem _instance;

    /// <summary>
    /// Lazily found in the scene on the first read and cached after that.
    /// </summary>
    public static HungerSystem instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<HungerSystem>();
            }

            return _instance;
        }
    }
}
