/// <summary>
/// Lists purchasable items, with None first and the rest grouped under poop, syringe, coin and
/// special.
/// </summary>
public enum PurchaseType{
    None,

    //POOP 
    Poop1,
    Poop2,
    Poop3,
    Poop4,
    //SYRINGE
    CommonSyringe,
    UnCommonSyringe,
    RareSyringe,
    //COIN
    CommonClothing,
    UnCommonClothing,
    RareClothing,
    //SPECIAL
    Unlimited,
    Special,
    BoostedSkinner,
}
