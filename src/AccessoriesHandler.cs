/*
 * Equips saved or newly earned accessories on the pet's mouth and eye holders. A static reference
 * to the scene instance lets the static methods reach those holders, so Awake must run before any
 * of them is called. A prefab is loaded from Resources by name, instantiated, renamed and parented
 * to the holder its name selects. Each slot's chosen name is stored in PlayerPrefs, and Start
 * equips it again.
 */
using UnityEngine;

public class AccessoriesHandler : MonoBehaviour
{
    const string MOUTH_ACCESSORY = "MouthAccessory";
    const string EYE_ACCESSORY = "EyeAccessory";
    const string ACCESSORY_FOLDER_PATH = "Prefabs/Accessories/";
    static AccessoriesHandler _instance;
    
    [SerializeField] Transform _mouthHolderTF;
    [SerializeField] Transform _eyeHolderTF;

    void Awake()
    {
        // Every static method dereferences this field, so calling one before Awake throws a
        // NullReferenceException.
        _instance = this;
    }

    void Start()
    {
        // The saved accessories are put on again.
        if (PlayerPrefs.HasKey(MOUTH_ACCESSORY))
            EquipAccessory(GenerateAccessory(PlayerPrefs.GetString(MOUTH_ACCESSORY)));
        if (PlayerPrefs.HasKey(EYE_ACCESSORY))
            EquipAccessory(GenerateAccessory(PlayerPrefs.GetString(EYE_ACCESSORY)));
    }

    public static void ToggleAccessoriesToKinematic(bool isKinematic = true)
    {
       // The Rigidbody is read from each holder's parent, not the holder itself, so both parents
       // need one.
       _instance._eyeHolderTF.parent.GetComponent<Rigidbody>().isKinematic = isKinematic;
       _instance._mouthHolderTF.parent.GetComponent<Rigidbody>().isKinematic = isKinematic;
    }

    /// <summary>
    /// Adds the accessory by name, unless an accessory has already been saved for its slot
    /// </summary>
    /// <param name="itemName">Name of the accessory prefab</param>
    public static void AddAccessory(string itemName)
    {
        if(itemName == "Cigar")
        {
            // A saved mouth accessory blocks any later one, so the first cigar stays across
            // sessions. Names other than the two checked do nothing.
            if(PlayerPrefs.HasKey(MOUTH_ACCESSORY))
                return;

            EquipAccessory(_instance.GenerateAccessory(itemName));

            PlayerPrefs.SetString(MOUTH_ACCESSORY, itemName);

        }else if(itemName == "Glasses")
        {
            if (PlayerPrefs.HasKey(EYE_ACCESSORY))
                return;

            EquipAccessory(_instance.GenerateAccessory(itemName));
            PlayerPrefs.SetString(EYE_ACCESSORY, itemName);

        }
    }

    GameObject GenerateAccessory(string itemName)
    {
        var item = (GameObject)Instantiate(Resources.Load(ACCESSORY_FOLDER_PATH + itemName));
        // Renaming removes the "(Clone)" suffix that Instantiate adds, so EquipAccessory's name
        // match and the saved name agree.
        if (item != null)
            item.name = itemName;

        return item;
    }

    static void EquipAccessory(GameObject itemGO)
    {
        if (itemGO == null)
            return;

        var item = itemGO.transform;
        // The slot is chosen by substring, so a name matching neither keeps its current parent.
        if (item.name.Contains("Cigar"))
        {
            item.SetParent(_instance._mouthHolderTF);
        }
        else if (item.name.Contains("Glasses"))
        {
            item.SetParent(_instance._eyeHolderTF);
        }

        // Only the position is reset, which puts the item at the holder's origin; rotation and
        // scale are left as instantiated.
        item.localPosition = Vector3.zero;
    }
  

   
}
