/*
 * Keeps a static count of unlocked inventory slots, two by default and saved in PlayerPrefs.
 * Counts are capped at nine when read, and a count above nine counts as infinite.
 */
using UnityEngine;

public class InventoryManager 
{
    private void ReadLocalData()
    {
        availableSlots = PlayerPrefs.GetInt(PREF_AVAILABLE_SLOT, 2); //2 by default
        if(availableSlots > MAX_SLOT)
        {
            infiniteSlot = true;
        }
    }
	
	
	private const int MAX_SLOT = 9;
	
    private const string PREF_AVAILABLE_SLOT = "AVAILABLE_SLOT";

    private static int availableSlots = 2;

    private static bool infiniteSlot;

	public static void UnlockSlots (int i)
	{
		availableSlots += i;
        PlayerPrefs.SetInt(PREF_AVAILABLE_SLOT, availableSlots);        
	}


	public static int GetAvailableSlot ()
	{
		return availableSlots > MAX_SLOT ? MAX_SLOT : availableSlots;
	}	
	
	public static int GetLockedSlots ()
	{
		// With 2 slots unlocked, 9 - 2 gives 7 locked; infinite slots give 0.
		return infiniteSlot ? 0 : MAX_SLOT - availableSlots ;
	}

	public static void ObtainInfiniteSlot()
	{
		// Adding 10 to the default 2 gives 12, which is above MAX_SLOT.
		UnlockSlots(10);
		infiniteSlot = true;
	}


}
