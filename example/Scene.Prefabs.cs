using UnityEngine;

public static partial class Scene
{
	/// <summary>
	/// The prefabs the game loads by path (Resources.Load), with blank art:
	/// Prefabs/Foods/Food1..4, Prefabs/Poop/Poop and GoldenPoop, Text/PoopUpUI,
	/// Prefabs/BodyParts/MutationSeed, Prefabs/BodyParts/BloodFountainLimb and
	/// Prefabs/BodyParts/&lt;type&gt;/&lt;name&gt; for each mutation of the database.
	/// </summary>
	static void BuildPrefabs()
	{
		// Food1 and Food2 are the unhealthy ones: the tube's balance counts them down.
		for (int i = 1; i <= 4; i++)
		{
			GameObject food = Obj("Food" + i);
			food.tag = TAG_FOOD;
			Sprite(food);
			food.AddComponent<Rigidbody>();
			Box(food, 0.5f, 0.5f, 0.5f);
			FoodController foodController = food.AddComponent<FoodController>();
			foodController.foodSize = 1;
			foodController.foodType = i <= 2 ? FoodType.UnHealty : FoodType.Healty;
			Engine.Prefab(food, "Prefabs/Foods/Food" + i);
		}

		foreach (PoopType poopType in new[] { PoopType.NormalPoop, PoopType.GoldenPoop })
		{
			string name = poopType == PoopType.GoldenPoop ? "GoldenPoop" : "Poop";
			GameObject poop = Obj(name);
			Sprite(poop);
			// Heavy enough that PetAI.DoPoop's throw (300 N for a frame) lands it beside Brian or on
			// him, in view, as ClutterManager spawns poop "on the screen".
			poop.AddComponent<Rigidbody>().mass = 3f;
			// Deeper than Brian's body box (2), so a touch on a poop resting on him finds the poop.
			Box(poop, 0.6f, 0.5f, 2.5f);
			poop.AddComponent<PoopController>().poopType = poopType;
			Engine.Prefab(poop, "Prefabs/Poop/" + name);
		}

		// The coin that flies from a golden poop to the coin counter (under UIPopUps), and the point
		// that flies from the pet to the score counter.
		PopUpPrefab("PoopUpUI", "+1", PopUpType.Poop, PoopController.PATH_POOP_UP);
		PopUpPrefab("PointUpUI", "+exp", PopUpType.Point, "Text/PointUpUI");

		GameObject seed = Obj("MutationSeed");
		seed.AddComponent<MutationSeedController>();
		Sprite(Obj("Embryo", seed));
		Engine.Prefab(seed, "Prefabs/BodyParts/MutationSeed");

		GameObject blood = Obj("BloodFountainLimb");
		Sprite(blood);
		Engine.Prefab(blood, "Prefabs/BodyParts/BloodFountainLimb");

		foreach (MutationData data in DatabaseManager.GetItems<MutationData>())
			Engine.Prefab(BodyPart(data), MutationData.PATH_PREFABS_BODY_PARTS + data.type + "/" + data.name);
	}

	/// <summary>
	/// A grown body part: its sprite and Animation; legs and wings move (MutationAnimController),
	/// an extra limb is a Limb itself (layer Limb) that can carry mutations of its own.
	/// </summary>
	static GameObject BodyPart(MutationData data)
	{
		GameObject part = Obj(data.name);
		Sprite(part);
		switch (data.type)
		{
			case MutationType.Leg:
			case MutationType.Wing:
				string move = data.type == MutationType.Leg ? "LegMove" : "WingFly";
				string idle = data.type == MutationType.Leg ? "LegIdle" : "WingIdle";
				Anim(part, move, idle);
				MutationAnimController animController = part.AddComponent<MutationAnimController>();
				animController.mutationType = data.type;
				animController.moveAnimName = move;
				animController.idleAnimName = idle;
				break;
			case MutationType.Limb:
				Anim(part, "LimbIdle");
				part.layer = LayerMask.NameToLayer(LAYER_LIMB);
				Box(part, 0.3f, 0.8f, 1.5f);
				part.AddComponent<Limb>();
				break;
			default:
				Anim(part, "Idle");
				break;
		}
		return part;
	}

	/// <summary>
	/// A pop-up that flies to its counter (PopUpItem), its text on a hidden Pop child.
	/// </summary>
	static void PopUpPrefab(string name, string text, PopUpType type, string path)
	{
		GameObject popUp = Obj(name);
		PopUpItem popUpItem = popUp.AddComponent<PopUpItem>();
		popUpItem._popGO = Obj("Pop", popUp);
		Label(popUpItem._popGO, "Text", text);
		popUpItem._popGO.SetActive(false);
		popUpItem._popUpType = type;
		Engine.Prefab(popUp, path);
	}
}
