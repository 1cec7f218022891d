/*
 * Database row for one upgrade type, parsed by FeedData from four columns. The columns are the
 * type, then the upgrade costs, boost costs and upgrade times, each separated by '|' and indexed
 * by upgrade level. A lookup past the end of a list logs a warning and falls back to a default
 * cost or zero time. The boost cost follows the pet's current level for this type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class UpgradeData:DatabaseItem 
{
	
	#region Private Fields

	private List<Cost> upgradeCosts		=	new List<Cost>();
	private List<Cost> boostCosts		=	new List<Cost>();
	private List<double> upgradeTimes   =   new List<double>();
	
	#endregion
	
	#region Properties

	public UpgradeType upgradeType
	{
		get; private set;
	}
	
	public int maxLevel
	{
		get {
			// The number of parsed upgrade costs sets the number of levels.
			return upgradeCosts.Count;
		}
	}
	#endregion
	
	
	#region Public Methods

	public override bool FeedData(string[] data)
	{
		try
		{
			//Get the upgradeType
			this.upgradeType		=	EnumUtils.Parse<UpgradeType>(data[0]);
			
			//Get the upgradeCost string array
			string[] upCost			=	StringUtils.GetStringArrayBy(data[1], '|');
			
			//Set the costs for each updradeLevel. Upgrade level 1 will be a different cost than level 2, etc.
			foreach(var cost in upCost)
			{
				Cost c			=	new Cost(cost);
				this.upgradeCosts.Add(c);
			}
			
				
			//Get the boostCost string array
			string[] bCost		=	StringUtils.GetStringArrayBy(data[2], '|');
			
			//Boost cost base on how levelup the player's pet will have
			foreach(var cost in bCost)
			{
				Cost c			=	new Cost(cost);
				this.boostCosts.Add(c);
			}

            string[] bTime = StringUtils.GetStringArrayBy(data[3], '|');
            foreach(var time in bTime)
            {
                this.upgradeTimes.Add(Double.Parse(time));
            }
			
			return true;
		}
		
		catch {
			// Any parse failure, such as a missing column or a non-numeric time, makes FeedData
			// return false instead of throwing.
			return false;
		}
	}
	
	public Cost UpgradeCost(int level)
	{
		if(level>= upgradeCosts.Count)
		{
			Debug.LogWarningFormat("UpgardeData:UpgradeCost - level={0} >= upgradeCosts.Count={1}", level, upgradeCosts.Count);
			// A fallback cost built from a fixed string is returned instead of throwing.
			return new Cost("0-C");
		}
		return upgradeCosts[level];
	}
	
	public double GetUpgradeTime(int level)
	{
		if(level >= upgradeTimes.Count)
		{
			Debug.LogWarningFormat("UpgardeData:UpgradeCost - level={0} >= upgradeCosts.Count={1}", level, upgradeCosts.Count);
			return 0d;
		}

		return upgradeTimes[level];
	}
	
	public Cost GetBoostCost()
	{		
		// The list is indexed by the pet's current level for this type, so level 2 uses the third
		// boost cost.
		Cost cost	=	boostCosts[PetData.GetUpgradeLevel(upgradeType)];
		
		if(cost == null)
			return new Cost("0-C");
		
		return cost;
	}

	public string BoostCostToString()
	{
		Cost boostCost		=	GetBoostCost();
		string currencySymbol =	"$";
		if(boostCost.currencyType == CurrencyType.Gem)
		{
			// Gem costs get a G prefix; every other currency gets a dollar sign.
			currencySymbol = "G";
		}
		
		return currencySymbol + boostCost.value;
	}
	#endregion
	
	#region Object's Override
	public override string ToString ()
	{
		string costStr	 = string.Empty;
		foreach(var c in this.upgradeCosts)
		{
			// Costs of 100 and 250 produce the string |100|250.
			costStr	+= "|" + c.value;
		}
		return string.Format ("[UpgradeData: upgradeType={0}, upgradeCosts={1}]", upgradeType, costStr);
	}
	
	#endregion


}
