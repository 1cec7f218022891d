/*
 * Holds one mutation row from the database. FeedData fills the read-only properties from a string
 * array, and prefab lazily loads the matching body-part prefab from Resources under
 * Prefabs/BodyParts/, then the type folder, then the name.
 */
using UnityEngine;

public class MutationData : DatabaseItem
{
    public int id { get; private set; }
    public string name { get; private set; }
    public MutationType type { get; private set; }
    public MutationSpecies species { get; private set; }
    public Rarity rarity { get; private set; }
    public float cooldownSeconds { get; private set; }
    public int variant { get; private set; }
    public float successChance { get; private set; }
    public int points { get; private set; }
    public float spawnSeconds { get; private set; }

    public const string PATH_PREFABS_BODY_PARTS = "Prefabs/BodyParts/";

    GameObject _prefab;
    public GameObject prefab
    {
        get
        {
            // A found prefab is cached. When none is found, the load is retried and the warning
            // logged on every access, and null is returned.
            if (_prefab == null)
                _prefab = Resources.Load<GameObject>(PATH_PREFABS_BODY_PARTS + System.IO.Path.Combine(type.ToString(), name));
            if (_prefab == null)
                Debug.LogWarningFormat("MutationData:prefab - Not found: type={0}, name={1}", type, name);
            return _prefab;
        }
    }

    public override bool FeedData(string[] data)
    {
        // Reads columns 0 to 8 in order. A short array or a parse that throws makes it return
        // false, and the properties already set keep their new values.
        try
        {
            id = DatabaseUtils.GetInt(data[0]);
            name = data[1];
            type = EnumUtils.Parse<MutationType>(data[2]);
            species = EnumUtils.Parse<MutationSpecies>(data[3]);
            rarity = EnumUtils.Parse<Rarity>(data[4]);
            cooldownSeconds = DatabaseUtils.GetFloat(data[5]);
            variant = DatabaseUtils.GetInt(data[6]);
            // set the successChance to 1 as We haven't used this well. We have actually used both ratio and successChance, so I set the successChance to 1, so I can say ratio = successChance in my calulationn
            successChance = 1;
            points = DatabaseUtils.GetInt(data[7]);
            spawnSeconds = DatabaseUtils.GetFloat(data[8]);

            return true;
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// Used for setting difficulties from mutation temporarily
    /// </summary>
    /// <param name="points">Points.</param>
    public void SetPoints(int points)
    {
        this.points = points;
    }

    public override string ToString()
    {
        // Rarity, variant, points and spawnSeconds are left out of this text.
        return string.Format("[MutationData: id={0}, mutationName={1}, mutationType={2}, mutationSpecies={3}, cooldownSeconds={4}, successChance={5}]", id, name, type, species, cooldownSeconds, successChance);
    }
}
