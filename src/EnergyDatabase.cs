using UnityEngine;

/// <summary>
/// Database class for energy
/// </summary>
public class EnergyDatabase : Database<EnergyData> {

    /// <summary>
    /// Gets the highest expire seconds.
    /// </summary>
    /// <returns>The highest expire seconds.</returns>
    public int GetHighestExpireSeconds() {
        // Returns 0 for an empty database or when every entry is negative.
        int highestExpireSeconds = 0;
        foreach (var energyData in _items) {
            if (energyData.expireSeconds >= highestExpireSeconds) {
                highestExpireSeconds = energyData.expireSeconds;
            }
        }
        return highestExpireSeconds;
    }
}
