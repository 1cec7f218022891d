/// <summary>
/// Lists the nine kinds of game event, from Obesity to Jackpot.
/// </summary>
public enum GameEventType {
    Obesity,
    ExtraMoney,
    LostMoney,
    Zen,
    Mutation,
    Epiphany,
    Infection,
    Confusion,
    Jackpot
}
