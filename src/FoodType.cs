/// <summary>
/// Marks food as healthy (+1) or unhealthy (-1), so the value carries a sign.
/// </summary>
public enum FoodType {
    Healty = 1,
    UnHealty = -1
}
