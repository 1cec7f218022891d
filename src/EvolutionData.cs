/*
 * Holds when an evolution finishes and prices finishing it early from the minutes left.
 */
using System;

using UnityEngine;

public class EvolutionData {
    public DateTime evolutionTime { get; private set; }
    public int evolutionCostValue {
        get {
            double totalMinutes = (evolutionTime - UnbiasedTime.Instance.Now()).TotalMinutes;

            int result = (int)(Constants.EVOLUTION_COST_PER_MINUTE * totalMinutes);
            // Cost is EVOLUTION_COST_PER_MINUTE times minutes left, truncated; e.g. a rate of 2
            // with 10.5 minutes left gives 21. Results under 1, including after the time has
            // passed, become 1.
            return Mathf.Clamp(result, 1, result);
        }
    }

    public EvolutionData(DateTime evoTime) {
        evolutionTime = evoTime;
    }

    public void UpdateTime(DateTime evoTime) {
        evolutionTime = evoTime;
    }
}
