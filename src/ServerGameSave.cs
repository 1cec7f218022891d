using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

/// <summary>
/// Progress kept on this device and in the Play Games snapshot. GameSaveManager reads and writes
/// the public fields by name, so each field is named after its key and starts at the value a new
/// player has. Each write (the local file or the snapshot) records its time in savedAt.
/// </summary>
[Serializable]
public class ServerGameSave
{
	public static ServerGameSave instance;

	public int coins = 0;
	public bool removedAd = false;
	public bool freshInstall = true;
	public int numAllowableResets = 10;
	public int numUnlockedProps = 0;
	public int numUnlockedSlots = Constants.DEFAULT_UNLOCK_SLOTS;
	public Dictionary<int, int> ownedSyringes = new Dictionary<int, int>();
	public List<int> finishedTutorials = new List<int>();
	public DateTime savedAt = new DateTime();

	/// <summary>
	/// Fills in the collections an older or empty save lacks.
	/// </summary>
	public void Validate()
	{
		if (ownedSyringes == null)
		{
			ownedSyringes = new Dictionary<int, int>();
		}
		if (finishedTutorials == null)
		{
			finishedTutorials = new List<int>();
		}
	}

	[OnSerializing]
	private void OnSerializing(StreamingContext context)
	{
		savedAt = UnbiasedTime.Instance.Now();
	}

	public byte[] ToBytes()
	{
		BinaryFormatter bf = new BinaryFormatter();
		using (MemoryStream ms = new MemoryStream())
		{
			bf.Serialize(ms, this);
			return ms.ToArray();
		}
	}

	/// <summary>
	/// Takes in a save from the cloud: what is spent (coins, lives, the owned syringes and their
	/// charges) comes from the cloud only when it was written after this save (a fresh install's never
	/// was written); other progress never goes back (the larger count, every finished tutorial, the ad
	/// removal), and a game already started elsewhere is no fresh install. The collections are
	/// changed in place, as callers hold on to them. Answers whether anything changed.
	/// </summary>
	public bool Merge(byte[] data)
	{
		if (data == null || data.Length == 0)
		{
			return false;
		}

		ServerGameSave other;
		try
		{
			BinaryFormatter bf = new BinaryFormatter();
			using (MemoryStream ms = new MemoryStream(data))
			{
				other = (ServerGameSave)bf.Deserialize(ms);
			}
		}
		catch (Exception ex)
		{
			Debug.LogWarning("ServerGameSave:Merge - Cannot read the cloud save, error=" + ex);
			return false;
		}
		other.Validate();

		bool changed = false;
		bool newer = other.savedAt > savedAt;
		if (newer && other.coins != coins) { coins = other.coins; changed = true; }
		if (other.removedAd && !removedAd) { removedAd = true; changed = true; }
		if (!other.freshInstall && freshInstall) { freshInstall = false; changed = true; }
		if (newer && other.numAllowableResets != numAllowableResets) { numAllowableResets = other.numAllowableResets; changed = true; }
		if (other.numUnlockedProps > numUnlockedProps) { numUnlockedProps = other.numUnlockedProps; changed = true; }
		if (other.numUnlockedSlots > numUnlockedSlots) { numUnlockedSlots = other.numUnlockedSlots; changed = true; }

		if (newer && (other.ownedSyringes.Count != ownedSyringes.Count || other.ownedSyringes.Except(ownedSyringes).Any()))
		{
			ownedSyringes.Clear();
			foreach (KeyValuePair<int, int> pair in other.ownedSyringes)
			{
				ownedSyringes[pair.Key] = pair.Value;
			}
			changed = true;
		}

		foreach (int id in other.finishedTutorials)
		{
			if (!finishedTutorials.Contains(id))
			{
				finishedTutorials.Add(id);
				changed = true;
			}
		}

		return changed;
	}

	public override string ToString()
	{
		return string.Format("[ServerGameSave: coins={0}, removedAd={1}, freshInstall={2}, numAllowableResets={3}, numUnlockedProps={4}, numUnlockedSlots={5}, ownedSyringes={6}, finishedTutorials={7}, savedAt={8}]",
			coins, removedAd, freshInstall, numAllowableResets, numUnlockedProps, numUnlockedSlots,
			ownedSyringes == null ? 0 : ownedSyringes.Count, finishedTutorials == null ? 0 : finishedTutorials.Count, savedAt);
	}
}
