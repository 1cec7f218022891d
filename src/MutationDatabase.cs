/*
 * Indexes mutation data read by the generic Database base. After the read, PostDatabaseRead copies
 * each item into a static dictionary keyed by id, and every static query here reads from it.
 * Lookups therefore find nothing until the read has happened. The queries filter by id, name,
 * type, rarity or species and return new lists. GetData(Syringe) works out which mutation a
 * syringe injects.
 */
using UnityEngine;
using System.Collections.Generic;

public class MutationDatabase : Database<MutationData>
{
	/// <summary>
	/// The dictionary is static, so every instance and static query shares it. Add throws
	/// ArgumentException if an id repeats.
	/// </summary>
	private static Dictionary<int, MutationData> _mutationDict = new Dictionary<int, MutationData>();
	
	protected override void PostDatabaseRead()
	{
		foreach(MutationData mutation in _items)
		{
			_mutationDict.Add(mutation.id, mutation);
		}
	}
	
	public static MutationData GetData(int id)
	{
		if(_mutationDict.ContainsKey(id))
		{
			return _mutationDict[id];
		}
		else
		{
			Debug.LogWarningFormat("MutationDatabase:GetData - Invalid id={0}", id);
			return null;
		}
	}
	
	public static MutationData GetData(string mutationName)
	{
		// A linear scan that returns the first name match in dictionary order, or null if none
		// matches.
		foreach(MutationData md in _mutationDict.Values)
		{
			if(md.name == mutationName)
			{
				return md;
			}
		}
		return null;
	}

	public static MutationType GetMutationType(string mutationName)
	{
		foreach(MutationData md in _mutationDict.Values)
		{
			if(md.name == mutationName)
			{
				return md.type;
			}
		}
		// An unknown name gives Any.
		return MutationType.Any;
	}
	
	public static List<MutationData> GetMutations(Rarity rarity)
	{
		List<MutationData> mutations = new List<MutationData>();
		foreach(MutationData md in _mutationDict.Values)
		{
			if(rarity == md.rarity)
			{
				mutations.Add(md);
			}
		}
		
		return mutations;
	}
	
	public static List<MutationData> GetMutations(MutationType mutationType, Rarity rarity)
	{
		List<MutationData> mutations = new List<MutationData>();
		foreach(MutationData md in _mutationDict.Values)
		{
			if(md.type == mutationType && md.rarity == rarity)
			{
				mutations.Add(md);
			}
		}
		
		return mutations;
	}
	
	/// <summary>
	/// A syringe's fixed mutation data wins. Otherwise the candidates are filtered by type (Any
	/// keeps all), then by species (Any keeps the type list), and one is picked at random. With 3
	/// candidates, Range(0, 3) returns an index from 0 to 2.
	/// </summary>
	public static MutationData GetData(Syringe syringe)
	{
		MutationData output = null;
		if(syringe.mutationData != null)
		{
			output = syringe.mutationData;
		}
		else
		{
			List<MutationData> typeSorted = new List<MutationData>();
			
			if(syringe.mutationType != MutationType.Any)
			{
				typeSorted = GetMutationsFromType(syringe.mutationType);
			}
			else
			{
				//If type is any we do not need to filter type, use complete list.
				foreach(MutationData md in _mutationDict.Values)
				{
					typeSorted.Add(md);
				}
			}
			
			List<MutationData> speciesSortedThenTypeSorted = new List<MutationData>();
			
			//Choose by mutation species
			if(syringe.mutationSpecies != MutationSpecies.Any)
			{
				for(int i = 0; i < typeSorted.Count; i++)
				{
					if(typeSorted[i].species == syringe.mutationSpecies)
					{
						speciesSortedThenTypeSorted.Add(typeSorted[i]);
					}
				}
			}
			else
			{
				// With species Any, both variables refer to the same list.
				speciesSortedThenTypeSorted = typeSorted;
			}
			
			int ran = UnityEngine.Random.Range(0, speciesSortedThenTypeSorted.Count);
			output = speciesSortedThenTypeSorted[ran];
			
		}
		
		// Points are set on the dictionary's own object, not on a copy.
		output.SetPoints(syringe.scoreBonus);
		
		return output;
	}
	
	/// <summary>
	/// The avoid lists exclude entries before the type test; passing null excludes nothing.
	/// </summary>
	public static List<MutationData> GetMutationsFromType(MutationType mutationType, List<MutationSpecies> avoidSpecies = null, List<MutationType> avoidTypes = null)
	{
		List<MutationData> mutations = new List<MutationData>();
		foreach(MutationData md in _mutationDict.Values)
		{
			if(avoidSpecies != null && avoidSpecies.Contains(md.species)) continue;
			
			if(avoidTypes != null && avoidTypes.Contains(md.type)) continue;
			
			if(md.type == mutationType)
			{
				mutations.Add(md);
			}
		}
		
		return mutations;
	}
	/// <summary>
	/// Same filtering as GetMutationsFromType, but this one matches on species.
	/// </summary>
	public static List<MutationData> GetMutationsBySpecies(MutationSpecies mutationSpecies, List<MutationSpecies> avoidSpecies = null, List<MutationType> avoidTypes = null)
	{
		List<MutationData> mutations = new List<MutationData>();
		foreach(MutationData md in _mutationDict.Values)
		{
			if(avoidSpecies != null && avoidSpecies.Contains(md.species)) continue;
			
			if(avoidTypes != null && avoidTypes.Contains(md.type)) continue;
			
			if(md.species == mutationSpecies)
			{
				mutations.Add(md);
			}
		}
		
		return mutations;
	}
	
	public static List<MutationData> GetRandomAmountOfMutations(Rarity rarity, int count)
	{
		List<MutationData> mutations = GetMutations(rarity);
		
		List<MutationData> chosenMutations = new List<MutationData>();
		
		for(int i = 0; i < count; i ++)
		{
			int ran = UnityEngine.Random.Range(0, mutations.Count);
			MutationData md = mutations[ran];
			chosenMutations.Add(md);
			// Each pick is removed from the working list, so no entry is chosen twice. The list is
			// a fresh copy, so the dictionary is unaffected.
			mutations.Remove(md);
		}
		
		return chosenMutations;
	}
}
