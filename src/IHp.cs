/// <summary>
/// Contract for anything with hit points: current and maximum values, damage, death and revival.
/// </summary>
internal interface IHp {
    int hp { get; set; }
    int maxHp { get; set; }
    void DealtDamage(int dmg);
    void Die();
    void Revive();
}
