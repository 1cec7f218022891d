/*
 * Turns a HandbookType into a handbook entry with a fixed caption string and a texture loaded from
 * Resources by the type's name.
 */
using System.IO;

using UnityEngine;

/// <summary>
/// Concrete class for handbook item.
/// </summary>
public class HandbookItem : AlbumItem
{

    const string PATH_TEXTURES_HANDBOOKS = "Textures/Handbooks";

    public string description { get; private set; }

    /// <summary>
    /// Kept with the caption so the manager can compare, save and look up entries by type.
    /// </summary>
    public HandbookType type { get; private set; }

    public HandbookItem(HandbookType type)
    {
        this.type = type;

        // Each listed type maps to one caption; a type with no case leaves description at its
        // default of null.
        switch (type)
        {
            case HandbookType.Bored:
                description = "IF BORED, POKE SLOWLY.";
                break;
            case HandbookType.Evolution:
                description = "KEEP YOU PET HAPPY TO EVOLVE HIM!";
                break;
            case HandbookType.Starvation:
                description = "DRAG FOOD TO MOUTH, NOT HEAD! HEALTY FOOD THEN JUNK FOOD, THEN HEALTH FOOD, THEN JUNK FOOD!";
                break;
            case HandbookType.HitTop:
                description = "DON'T EVER TOUCH BRIAN'S HEAD";
                break;
            case HandbookType.Limb:
                description = "LEGS AND WINGS CAN GROW ON LIMBS!";
                break;
            case HandbookType.Leg:
                description = "BRIAN CAN USE LEGS TO RUN";
                break;
            case HandbookType.Head:
                description = "HEAD PARTS ALLOWS BRIAN TO STORE MORE POOPS";
                break;
            case HandbookType.Wing:
                description = "BRIAN CAN USE WINGS TO FLY";
                break;
            case HandbookType.Overpoke:
                description = "poke SLOWLY, Brian happy";
                break;
            case HandbookType.Shower:
                description = "SHOWER WHEN DIRTY, STOP WHEN CLEAN";
                break;
            case HandbookType.Sick:
                description = "INJECT BRIAN FOR CURE, AVOID HEAD!";
                break;
            case HandbookType.Insomnia:
                description = "TIRED, TURN OFF LIGHT, AWAKE, TURN ON LIGHT.";
                break;
        }

        // Joins the handbook texture folder with the enum name, e.g. the Sick type loads the asset
        // named Sick there; Resources.Load returns null when no such asset exists.
        texture = Resources.Load<Texture2D>(Path.Combine(PATH_TEXTURES_HANDBOOKS, type.ToString()));
    }


}
