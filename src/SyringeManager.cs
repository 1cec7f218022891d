/*
 * Keeps the player's syringe inventory as a static list. The list is mirrored to a saved
 * dictionary that maps mutation id to charge, alongside counts of unlocked and locked slots. The
 * static constructor loads the save (adding a default syringe on a fresh install), builds the
 * list, restores the unlocked count, pads locked slots and subscribes to server save downloads.
 * AddSyringe merges charges into an equal owned syringe, fills a free slot, or queues the syringe
 * as overflow and asks the player to make room. Consume, sell and remove paths write the save and
 * raise events for the UI. The class also holds random-gain helpers and price and colour lookups.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public static class SyringeManager
{	
	/// <summary>
	/// Random picks by rarity or type drop the mutation with this id before choosing.
	/// </summary>
	public const int BASIC_MUTATION_ID = 1;

	private const string GAMESAVE_OWNED_SYRINGES = "ownedSyringes";
	private const string GS_NUM_UNLOCKED_SLOTS = "numUnlockedSlots";
	private const int VERSION = 4;

	private const int ITEMS_PER_PAGE = 16;
	private const int ITEMS_PER_ROW = 4;

	private const string PREF_SYRINGE = "SyringeItem";
	/// <summary>
	/// AddSyringe ignores a new kind once the list holds this many entries, but charges still merge
	/// into syringes already owned, because that check runs first.
	/// </summary>
	private const int MAX_SYRINGE = 99;
	public static List<Syringe> ownedSyringes = new List<Syringe>();

	public static int unlockedSlotCount = 0;
	public static int lockedSlotCount = 0;

	private static Dictionary<int, int> _persistentOwnedSyringes = new Dictionary<int, int>();

	/// <summary>
	/// Syringes waiting for a free slot, in arrival order; overflowSyringe is the head of this
	/// queue.
	/// </summary>
	private static List<Syringe> _overflowSyringes = new List<Syringe>();

	static SyringeManager()
	{
		DatabaseManager.Init();

		_persistentOwnedSyringes = GameSaveManager.GetIntDictionary(GAMESAVE_OWNED_SYRINGES, 0, 0, true);
		if (GameManager.freshInstall)
		{
			Syringe newSyringe = new Syringe();
			// A fresh install is given one default syringe, written to the save; the save's
			// dictionary is _persistentOwnedSyringes itself, so the loop below owns it.
			GameSaveManager.AddIntDictionary(GAMESAVE_OWNED_SYRINGES, newSyringe.mutationId, newSyringe.charge, true, SyncBehaviour.AutoSync);
		}

		// Each saved pair becomes a syringe built from the mutation data and its saved charge.
		for (int i = 0; i < _persistentOwnedSyringes.Values.Count; i++)
		{
			int mutationId = _persistentOwnedSyringes.Keys.ElementAt(i);
			int mutationCharges = _persistentOwnedSyringes[mutationId];
			Syringe item = new Syringe(MutationDatabase.GetData(mutationId), mutationCharges);
			ownedSyringes.Add(item);
		}

		// Both counts start at 0 here, so this adds the whole saved count, or the default when the
		// key is absent.
		UnlockSlots(GameSaveManager.GetInt(GS_NUM_UNLOCKED_SLOTS, Constants.DEFAULT_UNLOCK_SLOTS, true), true, SyncBehaviour.NoSync);

		// Locked-slot padding: 16 - 10 unlocked gives 6 locked slots. 16 unlocked gives 0, bumped
		// by one row to 4. 21 unlocked gives -5, bumped to 8 - 5 = 3. So a full page keeps 1 to 4
		// locked slots.
		int missingCount = ITEMS_PER_PAGE - unlockedSlotCount;

		if (!ShopManager.isUnlimited)
		{
			int offset = 0;

			while (missingCount + offset <= 0)
            {
				offset += ITEMS_PER_ROW;
			}
			missingCount += offset;
		}
		else
			missingCount = 0;

		// In unlimited mode missingCount is 0, so both calls only store the count and raise events
		// carrying 0.
		if (ShopManager.isUnlimited)
		{
			AddLockSlots(missingCount);
			UnlockSlots(missingCount, true, SyncBehaviour.NoSync);
		}
		else{
			AddLockSlots(missingCount);
		}

		GameSaveManager.serverGameSaveDownloadedEvent += OnServerGameSaveDownloaded;
	}

	// The cloud's save merged after sign-in may hold more unlocked slots than counted above, and
	// other syringes and charges than read above.
	private static void OnServerGameSaveDownloaded()
	{
		// This applies the difference from the current count, so a smaller saved count lowers
		// unlockedSlotCount.
		UnlockSlots(GameSaveManager.GetInt(GS_NUM_UNLOCKED_SLOTS, Constants.DEFAULT_UNLOCK_SLOTS, true) - unlockedSlotCount, true, SyncBehaviour.NoSync);
		// ToList iterates over a copy, so removing from ownedSyringes inside the loop does not
		// break enumeration.
		foreach (Syringe syringe in ownedSyringes.ToList())
		{
			int charges;
			if (!_persistentOwnedSyringes.TryGetValue(syringe.mutationId, out charges))
				ownedSyringes.Remove(syringe);
			syringe.charge = charges;
			if (syringeUpdateEvent != null)
				syringeUpdateEvent(syringe);
		}
		// Saved entries with no matching mutation id in the list are added, each taking the
		// current list length as its id.
		foreach (KeyValuePair<int, int> pair in _persistentOwnedSyringes)
		{
			if (ownedSyringes.Any(syringe => syringe.mutationId == pair.Key))
				continue;
			Syringe item = new Syringe(MutationDatabase.GetData(pair.Key), pair.Value);
			item.id = ownedSyringes.Count;
			ownedSyringes.Add(item);
			if (syringeAddedEvent != null)
				syringeAddedEvent(item);
		}
	}

	public static event UnityAction syringeSlotRemovedEvent;

	public static bool hasAvailableSlot{
		get{
			// Unlimited mode always reports room; otherwise room means unlocked slots exceed owned
			// syringes.
			return ShopManager.isUnlimited || emptySlotCount > 0;
		}
	}
    private static int emptySlotCount
    {
        get { return unlockedSlotCount - ownedSyringes.Count; }
    }

	public static int ownedSyringeCount{
		get{
			return ownedSyringes.Count;
		}
	}

	public static void SetToUnlimitedSlots()
    {
		UnlockSlots(lockedSlotCount, true, SyncBehaviour.NoSync);
    }

	/// <summary>
	/// When locked slots remain, missingCount &gt; 0 resets to 0 and one slot unlocks: 16 unlocked
	/// and 4 locked become 17 and 3. When none remain, a row is padded: 16 and 1 gives 17 - 17 = 0,
	/// so 4 locked are added, then one unlocks, giving 17 and 4. In unlimited mode the padding is
	/// measured from owned + 1 and all of it is unlocked.
	/// </summary>
	public static void UnlockLockSlot()
    {
		int totalSlot = unlockedSlotCount + lockedSlotCount;
		int missingCount = totalSlot - (ShopManager.isUnlimited ? ownedSyringes.Count + 1 : unlockedSlotCount + 1);
		if (missingCount <= 0)
		{
			int offset = 0;

			while (missingCount + offset <= 0)
			{
				offset += ITEMS_PER_ROW;
			}
			missingCount += offset;
		}
		else
			missingCount = 0;

		if (ShopManager.isUnlimited)
		{
			AddLockSlots(missingCount);
			UnlockSlots(missingCount, true, SyncBehaviour.AutoSync);
		}
		else
		{
			AddLockSlots(missingCount);
			UnlockSlots(1, true, SyncBehaviour.AutoSync);
		}
    }

	public static event UnityAction<int> unlockedSlotsAddedEvent;
	public static event UnityAction<int> lockedSlotsAddedEvent;
	/// <summary>
	/// Adds count to unlocked and, while any locked remain, takes it from locked. It writes the new
	/// total to the save on every call, and the event carries only the delta.
	/// </summary>
	private static void UnlockSlots(int count = 1, bool allowBroadcast = true, SyncBehaviour syncBehaviour = SyncBehaviour.NoSync)
	{
		unlockedSlotCount += count;
		if (lockedSlotCount > 0)
			lockedSlotCount -= count;
		GameSaveManager.SetInt(GS_NUM_UNLOCKED_SLOTS, unlockedSlotCount, true, syncBehaviour);
		if (unlockedSlotsAddedEvent != null && allowBroadcast)
			unlockedSlotsAddedEvent(count);
	}
    private static void AddLockSlots(int count = 1)
    {
        lockedSlotCount += count;
        if (lockedSlotsAddedEvent != null)
            lockedSlotsAddedEvent(count);
    }

	/// <summary>
	/// Retries the head of the overflow queue without prompting again; it is called after a sale
	/// may have freed a slot.
	/// </summary>
	public static void AddOverflowSyringe()
	{
		if (overflowSyringe == null)
			return;

		AddSyringe(overflowSyringe, false, true);
	}

	/// <summary>
	/// Order matters: merging comes first, then the 99 cap, then an extra unlock for free or
	/// unlimited adds, then the free-slot check. A syringe that gets a slot is saved before it is
	/// listed.
	/// </summary>
	public static void AddSyringe(Syringe syringe, bool freeSlot = false, bool askForRoomIfFull = true)
	{
		if (CheckUpdateOwnedSyringeCharge(syringe)) // gets out of execution if, syringe is already found in ownedSyringes, adding more charges to existing syringe.
			return;

		if (ownedSyringes.Count < MAX_SYRINGE)
		{
            if (freeSlot || ShopManager.isUnlimited)
            {
                UnlockLockSlot();
            }
			
			if (ownedSyringes.Count < unlockedSlotCount)
			{
				syringe.id = ownedSyringes.Count;
				GameSaveManager.AddIntDictionary(GAMESAVE_OWNED_SYRINGES, syringe.mutationId, syringe.charge, true, SyncBehaviour.ForceSync);
				ownedSyringes.Add(syringe);
				// Remove previous item since now got a slot
				if (_overflowSyringes.Contains(syringe))
					_overflowSyringes.Remove(syringe);
				if (syringeAddedEvent != null)
					syringeAddedEvent(syringe);
			}
			else
			{
				// temporarily save the syringe
				AddToOverflowSyringe(syringe);
				if (askForRoomIfFull)
					AskToMakeRoomForSyringe();
			}
		}
	}

	private static void AddToOverflowSyringe(Syringe syringe)
	{
		if (_overflowSyringes.Contains(syringe))
			return; // skip adding process if the saved syringe is already on the temporary list. save datausage.

		_overflowSyringes.Add(syringe);
	}

	/// <summary>
	/// Checks if the syringe is already owned, if it is add the new syringe charge to the owned syringes charge.
	/// the newly added charge is forever added to the owned on.
	/// </summary>
	/// <param name="syringe">Syringe.</param>
	private static bool CheckUpdateOwnedSyringeCharge(Syringe syringe)
	{
		// Matching uses Syringe.Equals, not reference identity.
		Syringe ownedSyringe = GetOwnedSimilarSyringe(syringe);
		if (ownedSyringe != null)
		{
			// For example, an owned charge of 3 plus an incoming 2 gives 5, written to the save
			// with ForceSync.
			ownedSyringe.charge += syringe.charge;
			UpdateSyringe(ownedSyringe);

			if (_overflowSyringes.Contains(ownedSyringe))
				_overflowSyringes.Remove(ownedSyringe);

			return true;
		}
		return false;
	}

	private static void UpdateSyringe(Syringe syringe)
	{
		GameSaveManager.AddIntDictionary(GAMESAVE_OWNED_SYRINGES, syringe.mutationId, syringe.charge, true, SyncBehaviour.ForceSync);
		if (syringeUpdateEvent != null)
			syringeUpdateEvent(syringe);
	}

	// handling when you get an excess a user nees to select a syringe from the list to remove
	// in order to add the temporary saved syirnge.
	private static void AskToMakeRoomForSyringe()
	{
		// No prompt appears while the queue is empty or a critical process runs. One choice
		// toggles the syringe screen; the other drops the queued head and prompts for the next.
		if (overflowSyringe == null || GameManager.isCriticalProcess)
			return;

		UIMessageBox.DoShow(LocalizeUtils.Localize("New Syringe"), LocalizeUtils.Localize("Make room for {0}?", overflowSyringe.name), UISyringes.DoToggle, RemoveFirstOverflowSyringeAndCheck);
	}

	private static void RemoveFirstOverflowSyringeAndCheck()
	{
		RemoveFirstOverflowSyringe();
		AskToMakeRoomForSyringe();
	}

	public static void RemoveFirstOverflowSyringe()
	{
		if (_overflowSyringes.Count > 0)
			_overflowSyringes.Remove(_overflowSyringes[0]);
	}
	public static Syringe GetOwnedSimilarSyringe(Syringe syringe)
	{
		foreach(Syringe ownedSyringe in ownedSyringes)
			if (syringe.Equals(ownedSyringe))
				return ownedSyringe;

		return null;
	}

	public static bool IsOwned(Syringe syringe)
	{
		if (GetOwnedSimilarSyringe(syringe) != null)
			return true;

		return false;
	}

	/// <summary>
	/// A charge of 999 or more counts as infinite and is never spent. Reaching 0 removes the
	/// syringe, otherwise the new charge is saved.
	/// </summary>
	public static void ConsumeSyringe(Syringe syringe)
	{
		if (syringe == null)
			return;

		if (syringe.charge >= 999)
			return;

		syringe.charge--;

		if (syringe.charge <= 0)
			RemoveSyringe(syringe);
		else
			UpdateSyringe(syringe);
	}

	public static void RemoveSyringe(Syringe syringe)
	{
		// The save key is the mutation id, so one saved entry per mutation;
		// _persistentOwnedSyringes is the save's dictionary, so it holds syringes gained since start.
		if (_persistentOwnedSyringes.ContainsKey(syringe.mutationId))
			GameSaveManager.RemoveIntDictionary(GAMESAVE_OWNED_SYRINGES, syringe.mutationId, true, SyncBehaviour.ForceSync);
		else
			Debug.Log(string.Format("SyringeManager.RemoveSyringe - Syringe {0} was not found on the _persistentOwnedSyringe Dictionary!", syringe));

		if (ownedSyringes.Contains(syringe))
			ownedSyringes.Remove(syringe);
		else
			Debug.Log(string.Format("SyringeManager.RemoveSyringe - Syringe {0} was not found on the _ownedSyringes List!", syringe));

		if (syringeSlotRemovedEvent != null)
			syringeSlotRemovedEvent();
	}

	#region Syringe Gain functions
	public static Syringe GainRandomSyringeByTypeAndRarity(MutationType mutationType, Rarity rarity, int charge = 1, bool isFree = true, bool fromSkinner = true)
	{
		List<MutationData> givenSyringes = MutationDatabase.GetMutations(mutationType, rarity);
		// Random.Range with ints excludes the upper bound, so any list index can be chosen.
		MutationData newMutation = givenSyringes[Random.Range(0, givenSyringes.Count)];
		if (newMutation == null)
			return null;

		Syringe newSyringe = new Syringe(newMutation, charge);
		AddSyringe(newSyringe, isFree);

		if (skinnerSyringeAddedEvent != null && fromSkinner)
			skinnerSyringeAddedEvent(newSyringe);

		return newSyringe;
	}
	public static Syringe GainRandomLimbSyringe(int charge = 1, bool isFree = true, bool fromSkinner = true)
	{
		MutationData newMutation = GetRandomMutationByType(MutationType.Limb);
		Syringe newSyringe = new Syringe(newMutation, charge);
		AddSyringe(newSyringe, isFree);

		if (skinnerSyringeAddedEvent != null && fromSkinner)
			skinnerSyringeAddedEvent(newSyringe);

		return newSyringe;
	}
	public static Syringe GainRandomSyringeByRarity(Rarity rarity, int charge = 1, bool isFree = true, bool fromSkinner = true)
	{
		Syringe newSyringe = GetRandomSyringeByRarity(rarity, charge);
		AddSyringe(newSyringe, isFree);

		if (skinnerSyringeAddedEvent != null && fromSkinner)
			skinnerSyringeAddedEvent(newSyringe);

		return newSyringe;
	}
	/// <summary>
	/// The first entry with the basic id is removed from the returned list so it can never be
	/// drawn.
	/// </summary>
	public static Syringe GetRandomSyringeByRarity(Rarity rarity, int charge)
	{
		List<MutationData> givenSyringes = MutationDatabase.GetMutations(rarity);
		foreach (MutationData data in givenSyringes)
		{
			if (data.id == BASIC_MUTATION_ID)
			{
				givenSyringes.Remove(data);
				break;
			}
		}
		MutationData newMutation = givenSyringes[Random.Range(0, givenSyringes.Count)];
		Syringe newSyringe = new Syringe(newMutation, charge);		
		return newSyringe;
	}
	public static Syringe GetRandomSyringeByType(MutationType mutationType, int charge = 1)
	{
		MutationData newMutation = GetRandomMutationByType(mutationType);
		Syringe newSyringe = new Syringe(newMutation, charge);
		return newSyringe;
	}
	private static MutationData GetRandomMutationByType(MutationType mutationType)
	{
		List<MutationData> givenSyringes = MutationDatabase.GetMutationsFromType(mutationType,null, null);
		foreach (MutationData data in givenSyringes)
		{
			if (data.id == BASIC_MUTATION_ID)
			{
				givenSyringes.Remove(data);
				break;
			}
		}
		MutationData newMutation = givenSyringes[Random.Range(0, givenSyringes.Count)];
		return newMutation;
	}
	#endregion

	/// <summary>
	/// Returns 0 when no owned syringe equals the argument.
	/// </summary>
	public static int GetSyringeChargeFromInventory(Syringe syringe)
	{
		foreach (Syringe ownedSyringe in ownedSyringes)
			if (ownedSyringe.Equals(syringe))
				return ownedSyringe.charge;

		return 0;
	}

	#region Syringe Properties
	/// <summary>
	/// The default label falls through to Head, so unlisted types are priced as heads; the next two
	/// lookups follow the same rule.
	/// </summary>
	public static float MutationTypeToBuyValue(MutationType mutationType)
	{
		switch (mutationType)
		{
			default:
			case MutationType.Head:
				return Constants.HEAD_SYRINGE_BUY_COST;
			case MutationType.Leg:
				return Constants.LEG_SYRINGE_BUY_COST;
			case MutationType.Wing:
				return Constants.WING_SYRINGE_BUY_COST;
			case MutationType.Limb:
				return Constants.LIMB_SYRINGE_BUY_COST;
		}
	}
	public static float MutationTypeToIncrementBuyValue(MutationType mutationType)
	{
		switch (mutationType)
		{
			default:
			case MutationType.Head:
				return Constants.HEAD_SYRINGE_BUY_INCREMENT_COST;
			case MutationType.Leg:
				return Constants.LEG_SYRINGE_BUY_INCREMENT_COST;
			case MutationType.Wing:
				return Constants.WING_SYRINGE_BUY_INCREMENT_COST;
			case MutationType.Limb:
				return Constants.LIMB_SYRINGE_BUY_INCREMENT_COST;
		}
	}
	public static float MutationTypeToSellValue(MutationType mutationType)
	{
		switch (mutationType)
		{
			default:
			case MutationType.Head:
				return Constants.HEAD_SYRINGE_SELL_COST;
			case MutationType.Leg:
				return Constants.LEG_SYRINGE_SELL_COST;
			case MutationType.Wing:
				return Constants.WING_SYRINGE_SELL_COST;
			case MutationType.Limb:
				return Constants.LIMB_SYRINGE_SELL_COST;
		}                                                                                                                              
	}
	/// <summary>
	/// Unlisted rarities sell at the common value.
	/// </summary>
	public static float RarityToSellValue(Rarity rarity)
	{
		switch (rarity)
		{
			default:
			case Rarity.Common:
				return Constants.COMMON_SELL_VALUE;
			case Rarity.Uncommon:
				return Constants.UNCOMMON_SELL_VALUE;
			case Rarity.Rare:
				return Constants.RARE_SELL_VALUE;
		}
	}
	/// <summary>
	/// Common and any unlisted rarity share the light grey.
	/// </summary>
	public static Color RarityToColor(Rarity rarity)
	{
		switch (rarity)
		{
			case Rarity.Rare: return new Color(0.9f, 0.6f, 1f);
			case Rarity.Uncommon: return new Color(1f, 0.8f, 0.2f);
			default: return new Color(0.95686274509f, 0.95686274509f, 0.95686274509f);
		}
	}
	public static Color SpeciesToColor(MutationSpecies ms)
	{
		switch (ms)
		{
			case MutationSpecies.Animal: return new Color(1f, 0.6f, 0.6f);
			case MutationSpecies.Devil: return new Color(0.8f, 0.7f, 0.7f);
			case MutationSpecies.Human: return new Color(0.9529411764705882f, 0.7294117647058824f, 0.6862745098039216f);
			case MutationSpecies.Insect: return new Color(0.0f, 0.22745098039215686f, 0.08235294117647059f);
            case MutationSpecies.Chicken: return new Color(1f, 0.95f, 0.85f);
            case MutationSpecies.Mech: return new Color(0.2f, 0.2f, 0.2f);
            case MutationSpecies.Mythical: return new Color(0.9f, 0.8f, 0.9f);
            default: return Color.white;
		}
	}
	#endregion


	public static event UnityAction<Syringe> syringeUpdateEvent;
	public static event UnityAction<Syringe> syringeAddedEvent;
	public static event UnityAction<Syringe> skinnerSyringeAddedEvent;

	/// <summary>
	/// The head of the overflow queue, or null when it is empty.
	/// </summary>
	public static Syringe overflowSyringe { get { return _overflowSyringes.Count > 0 ? _overflowSyringes[0] : null; } }
}
