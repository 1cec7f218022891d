/*
 * Manages the mutations on one body part. Each Limb registers itself with MutationManager and
 * keeps two lists: mutations that have grown and seeds that are still pending. AddBodyPart builds
 * a Mutation from data, points it from the syringe's injection point, wraps it in a seed timed by
 * spawnSeconds, and then either attaches it or replaces an older one once the limb holds five. The
 * static InstantiateMutation finds the limb by parentPath, spawns either the seed object or the
 * full prefab under it, and registers the result. Detaching removes a mutation from both lists and
 * the manager, blasts its object loose and destroys it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Limb : MonoBehaviour
{
	private const int MAX_MUTATION_PER_LIMB = 5;
	private const float PAIR_MUTATION_CHANCE = 0.8f;
	private const string PATH_BLOOD_FOUNTAIN =  "Prefabs/BodyParts/BloodFountainLimb";

	/// <summary>
	/// These two lists together hold at most MAX_MUTATION_PER_LIMB entries; AddBodyPart checks
	/// their combined count.
	/// </summary>
	private List<Mutation> _mutations = new List<Mutation>();
	private List<MutationSeed> _mutationSeeds = new List<MutationSeed>();

	void Awake()
	{
		MutationManager.AddLimb(this);
	}
	
	public void AddBodyPart(MutationData mutationData)
	{
		if(MutationManager.mutatable)
		{
			Mutation mutation = new Mutation(mutationData, transform);

			if(SyringeController.instance != null)
			{
				Vector3 position = SyringeController.injectionPos;
				// The angle of the injection point around the limb's origin sets the rotation; for
				// example a point at (0, 1) gives atan2(1, 0) = 90°.
				float angle = Mathf.Atan2(position.y, position.x) * Mathf.Rad2Deg;
				Quaternion q = Quaternion.AngleAxis(angle, Vector3.forward);
				mutation.rotation = q.eulerAngles;
				mutation.position = position;
			}

			// UnbiasedTime gives the current time; the seed is due spawnSeconds after it.
			System.DateTime creationTime = UnbiasedTime.Instance.Now().AddSeconds(mutationData.spawnSeconds);
			MutationSeed mutationSeed = new MutationSeed(mutation: mutation, mutationTime:creationTime);
			
			//If there is space for mutation
			if(_mutations.Count + _mutationSeeds.Count < MAX_MUTATION_PER_LIMB)
			{
				Attach(mutationSeed);
			}
			else
			{
				//Replace Mutation
				if(_mutations.Count > 0)
				{
					// The new seed is spawned before the old entry is detached.
					Replace(mutationSeed, _mutations[0]);
				}
				else if(_mutationSeeds.Count > 0)
				{
					Replace(mutationSeed, _mutationSeeds[0]);
				}
				else
				{
					Debug.Log(string.Format("Limb.AddBodyPart -- Something went wrong while adding the mutationSeed {0} wexisint_mutation.Count is zero and _mutationSeedDatas is also zero. This shouldn't happen in any scenario.", mutationSeed));  // I believe this should never happen.
				}
			}
			
			UIPopup.PopUpText(mutation.data.type + " Mutation!");
		}
		else
		{
			UIPopup.PopUpText("Mutation Maxed\nfor this level!");
		}
		
		// The pet dances whether or not the mutation was added.
		MyPet.animController.SetActionState(PetActionState.dancing);
	}
	
	private void Attach(MutationSeed mutationSeed)
	{
		InstantiateMutation(mutationSeed);
	}
	
	private void Replace(MutationSeed replacerSeed, Mutation replaceeMutation)
	{
		InstantiateMutation(replacerSeed);
		
		//Remove ReplaceeMutation
		DetachMutation(replaceeMutation);
	}
	
	private void Replace(MutationSeed replacerSeed, MutationSeed replaceeSeed)
	{
		InstantiateMutation(replacerSeed);
		//Remove ReplaceeMutation
		DetachMutation(replaceeSeed);
	}
	
	public void DetachMutation(Mutation mutation)
	{
		_mutations.Remove(mutation);
		
		MutationManager.RemoveMutation(mutation);
		// Only a mutation that has a spawned transform gets the explosion.
		if(mutation.transform != null) StartCoroutine(ExplodeCoroutine(mutation.transform.gameObject));
	}
	
	public void DetachMutation(MutationSeed mutationSeedData)
	{
		MutationSeedController mutationSeed = MutationManager.GetMutationSeed(mutationSeedData);
		_mutationSeeds.Remove(mutationSeedData);
		MutationManager.RemoveMutationSeed(mutationSeedData);
		StartCoroutine(ExplodeCoroutine(mutationSeed.gameObject));
	}
	
	/// <summary>
	/// Besides the blast, this unregisters the mutations and seeds of every Limb on the detached
	/// object or its children, since they leave along with it. The blood effect takes the object's
	/// old parent, or LimbRoot if it had none, plus its rotation. The object is unparented, gets a
	/// Rigidbody if it lacks one, is pushed with force 100 over radius 30, and is destroyed 1.5 s
	/// later.
	/// </summary>
	private IEnumerator ExplodeCoroutine(GameObject limbGO)
	{
		MutationAnimController animController = limbGO.GetComponent<MutationAnimController>();
		if(animController != null) animController.RemoveFromList();
		
		GameObject bloodGO = Instantiate(Resources.Load<GameObject>(PATH_BLOOD_FOUNTAIN));
		Transform bloodTF = bloodGO.transform;

		Limb[] limbs = limbGO.GetComponentsInChildren<Limb>();
		foreach(Limb limb in limbs)
		{
			foreach(Mutation mutation in limb._mutations)
			{
				MutationManager.RemoveMutation(mutation);
			}
			foreach(MutationSeed seed in limb._mutationSeeds)
			{
				MutationManager.RemoveMutationSeed(seed);
			}
		}

		bloodTF.parent = limbGO.transform.parent;
		if(bloodTF.parent == null) bloodTF.parent = LimbRoot.GetTransform();
		bloodTF.rotation = limbGO.transform.rotation;
		bloodTF.localPosition = Vector3.zero;
		
		limbGO.transform.parent = null;

		Rigidbody rb = limbGO.GetComponent<Rigidbody>();
		if(rb == null) rb = limbGO.AddComponent<Rigidbody>();
		rb.AddExplosionForce(100, limbGO.transform.position, 30f);
		
		yield return new WaitForSeconds(1.5f);
		
		Destroy(limbGO);
	}
	
	public bool IsAttached(Mutation mutation)
	{
		// A plain Mutation casts to null, so for it only the grown list can match.
		MutationSeed mutationSeed = mutation as MutationSeed;
		return _mutations.Contains(mutation) || _mutationSeeds.Contains(mutationSeed);
	}
	
	public static void InstantiateMutation(Mutation mutation, bool forceMutation = false)
	{
		if(mutation == null)
		{
			Debug.LogWarningFormat("Limb:InstantiateMutation - mutation=null");
			return;
		}

		MutationSeed mutationSeedData = mutation as MutationSeed;
		
		GameObject limbGO = LimbRoot.GetTransform(mutation.parentPath).gameObject;
		Limb limb = limbGO.GetComponent<Limb>();
		GameObject mutationGO = null;
		Transform mutationTF = null;
		
		// Repeats "-C" until no sibling has the name: one clash makes name-C, two make name-C-C.
		string name = mutation.data.name + mutation.data.id;
		while(limbGO.transform.Find(name) != null)
		{
			name += "-C";
		}
		
		// Only a MutationSeed with a prefab, not forced, goes through the seed stage.
		// forceMutation spawns the full prefab right away.
		if(!forceMutation && mutationSeedData != null && mutationSeedData.prefab != null)
		{
			//WE ARE GOING TO SPAAAWNNNNNN AN EMBRYO
			limb.AddMutationSeed(mutationSeedData);
			mutationGO = NGUITools.AddChild(limbGO, mutationSeedData.seedPrefab);
			mutationGO.name = name + "-S";
			mutationGO.layer = mutationSeedData.seedPrefab.layer;
		
			mutationTF = mutationGO.transform;
			
			MutationSeedController seedController = mutationGO.GetComponent<MutationSeedController>();
			if(seedController != null)
			{
				seedController.Init(mutationSeedData);
				MutationManager.AddMutationSeed(seedController);
			}
			
			// The sprite draws one above the first SpriteRenderer under the limb's parent, with 52
			// as the floor. A substrate order of 40 gives 41, raised to 52; an order of 60 gives
			// 61.
			SpriteRenderer substrat = limbGO.transform.parent.GetComponentInChildren<SpriteRenderer>();
			int planNo = substrat == null ? 52 : substrat.sortingOrder+1;
			planNo = planNo < 52 ? 52 : planNo;
			mutationTF.GetComponentInChildren<SpriteRenderer>().sortingOrder = planNo;
		}
		else if(mutation.prefab != null)
		{
			limb.AddMutation(mutation);
			
			mutationGO = NGUITools.AddChild(limbGO, mutation.prefab);
			mutationGO.name = name;
			mutationGO.layer = mutation.prefab.layer;
			
			mutationTF = mutationGO.transform;
			
			MutationManager.AddMutation(mutation);
			
			MutationAnimController animController = mutationGO.GetComponent<MutationAnimController>();
			if(animController != null) animController.AddToList();
			
			
			//avoid from limb detection rules
			if(mutation.data.type == MutationType.Limb)
			{
				SpriteRenderer substrat = limbGO.transform.parent.GetComponentInChildren<SpriteRenderer>();
				int planNo = substrat == null ? 52 : substrat.sortingOrder+1;
				planNo = planNo < 52 ? 52 : planNo;
				mutationTF.GetComponentInChildren<SpriteRenderer>().sortingOrder = planNo;
			}
		}
		
		mutation.transform = mutationTF;
		
		mutationTF.localPosition = mutation.position;
		mutationTF.localRotation = Quaternion.Euler(mutation.rotation);
		mutationTF.localScale = Vector3.one;
		
		// A Z angle between 90 and 270 points the mutation left; for example 180° flips it to
		// scale (1, -1, 1) so it isn't drawn upside down.
		float eulerArangedZ = mutationTF.eulerAngles.z % 360;
		if(eulerArangedZ > 90 && eulerArangedZ < 270)// mutation pointing left?
		{
			mutationTF.localScale = new Vector3(1, -1, 1);
		}

		// The zoom grows with the manager's mutation count: 8 mutations give 9 + 8/4 = 11.
		if(CameraZoom.instance != null) CameraZoom.instance.ChangeZoom(9 + (MutationManager.mutationCount/4));
	}
	
	/// <summary>
	/// This only drops the seed from its limb's list; the manager and the scene object are left as
	/// they are.
	/// </summary>
	public static void RemoveMutationSeed(MutationSeed mutationSeed)
	{
		Transform limbTF = LimbRoot.GetTransform(mutationSeed.parentPath);
		Limb limb = limbTF.GetComponent<Limb>();
		if(limb != null) limb._mutationSeeds.Remove(mutationSeed);
	}
	
	private void AddMutationSeed(MutationSeed mutationSeedData)
	{
		// The Contains checks here and in AddMutation keep duplicates out of each list.
		if(!_mutationSeeds.Contains(mutationSeedData)) _mutationSeeds.Add(mutationSeedData);
	}
	
	private void AddMutation(Mutation mutation)
	{
		if(!_mutations.Contains(mutation)) _mutations.Add(mutation);
	}
}
