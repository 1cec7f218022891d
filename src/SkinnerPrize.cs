/// <summary>
/// Lists the prizes, including an Empty result and two tutorial entries.
/// </summary>
public enum SkinnerPrize {
    Coin1,
    Coin2,
    SyringeRare,
    SyringeUncommon,
    SyringeCommon,
    Life,
    Limb,
    Empty,
    Tutorial1,
    Tutorial2
}
