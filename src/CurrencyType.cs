/// <summary>
/// Names the three currencies: gems, coins and money.
/// </summary>
public enum CurrencyType {
    Gem,
    Coin,
    Money
}
