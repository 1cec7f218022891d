/// <summary>
/// Lists the five shop sections, from Syringe to MonsterPack.
/// </summary>
public enum ShopType {
    Syringe,
    Coin,
    Combo,
    Clothing,
    MonsterPack
}
