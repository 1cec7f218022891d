/*
 * A syringe item tied to a MutationData, with a charge count and a score bonus. Its mutation id,
 * type, species and rarity are read through from mutationData. Its selling price is the rarity's
 * per-unit coin value multiplied by charge.
 */
using UnityEngine;

public class Syringe : FuseItem {
	public int 						charge;
	public int 						scoreBonus = 50;

	public Syringe (Syringe syringe) {
		this.id 					= syringe.id;
		this.name 					= syringe.name;
		this.mutationData 			= syringe.mutationData;
		this.scoreBonus 			= syringe.scoreBonus;
		this.charge 				= syringe.charge;
	}

	/// <summary>
	/// This constructor sets scoreBonus to 10, replacing the field initializer's 50, and uses the
	/// mutation with id 1.
	/// </summary>
	public Syringe() {
		this.mutationData 			= MutationDatabase.GetData(1);
		this.scoreBonus				= 10;
		this.charge 				= 20;
	}

	public Syringe(int id, MutationData mutationData, int charge) {
		this.id 					= id;
		this.name 					= mutationData.name;
		this.mutationData 			= mutationData;
		this.charge 				= charge;
	}

	/// <summary>
	/// id keeps its default here, unlike the constructor that takes an id.
	/// </summary>
	public Syringe(MutationData mutationData, int charge) {
		this.name 					= mutationData.name;
		this.mutationData 			= mutationData;
		this.charge 				= charge;
	}
	
	public MutationData mutationData { get; private set; }
	public int mutationId { get { return this.mutationData.id; } }
	public MutationType mutationType { get { return this.mutationData.type; } }
	public MutationSpecies mutationSpecies { get { return this.mutationData.species; } }
	public Rarity rarity { get { return this.mutationData.rarity; } }

	public Cost sellSingleValue {
		get {
			return new Cost(CurrencyType.Coin, SyringeManager.RarityToSellValue(rarity));
		}
	}

	/// <summary>
	/// sellSingleValue returns a new Cost each time, so scaling it does not affect other callers.
	/// For example, a per-unit value of 5 with charge 20 sells for 100 coins.
	/// </summary>
	public Cost sellValue {
		get {
			Cost cost = sellSingleValue;
			cost.value *= this.charge;
			
			return cost;
		}
	}

	/// <summary>
	/// Equality uses only mutationId, so two syringes of the same mutation with different charges
	/// are equal. The hash code matches this, so they count as one key in sets and dictionaries.
	/// </summary>
	public override bool Equals (object obj)
	{
		Syringe other = (Syringe)obj;
		return this.mutationId == other.mutationId;
	}

	public override int GetHashCode ()
	{
		return this.mutationId;
	}

	public override string ToString() {
		return string.Format("[Sryinge - mutationData={0}, charge={1}, scoreBonus={2}]", mutationData, charge, scoreBonus);
	}
}
