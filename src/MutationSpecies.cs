/// <summary>
/// Lists the mutation species, with Any as the last value.
/// </summary>
public enum MutationSpecies {
    Mech,
    Insect,
    Animal,
    Mythical,
    Human,
    Chicken,
    Devil,
    Any
}
