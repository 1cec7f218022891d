/// <summary>
/// Orders rarity from Common at 0, through Uncommon (1), to Rare (2).
/// </summary>
public enum Rarity {
    Common = 0,
    Uncommon,
    Rare
}
