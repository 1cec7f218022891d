/// <summary>
/// Lists the seven upgrade kinds, from Stomach to ExtraCoin.
/// </summary>
public enum UpgradeType { 
    Stomach,
    ExpUp,
    Wallet,
    Hygene,
    Feelings,
    Sleeping,
    ExtraCoin
}
