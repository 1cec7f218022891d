using UnityEngine;

/// <summary>
/// This is a representation of a body part in the claw machine
/// </summary>
public class ClawRewardItemContainer : MonoBehaviour
{
    public Rarity rarity;

    public MutationData mutationItem;

    /// <summary>
    /// The index argument is ignored; only the item is stored.
    /// </summary>
    public void SetFlyerItem(MutationData item, int index)
    {
        mutationItem = item;
    }
}
