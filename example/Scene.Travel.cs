using UnityEngine;

public static partial class Scene
{
	/// <summary>
	/// What the pet meets when legs or wings carry him along the world (UIActionButtons' move
	/// button): the land generator with its obstacle lands, the obstacles and props placed ahead of
	/// him, the reward and bonus boxes, the marker of the furthest distance, the explosion of a hit,
	/// and the reward panel the boxes open.
	/// </summary>
	static void BuildTravel()
	{
		Transform pet = (Transform)Get(_mainCameraGO.GetComponent<CameraPos>(), "_targetTF");
		BuildLandGenerator(pet);
		BuildObstacles();
		BuildProps();
		BuildBoxes();
		BuildRewardPanel();
	}

	#region World

	/// <summary>
	/// LandGenerator recycles the flat lands (Scene.World) ahead of the pet and lays an obstacle
	/// land between them: first in the order of their first distances, then at random.
	/// An obstacle land is placed where a flat land would go and spans its width from there, so its
	/// own ground runs from half a land before its position.
	/// </summary>
	static void BuildLandGenerator(Transform pet)
	{
		LandGenerator generator = Obj("LandGenerator", _worldGO).AddComponent<LandGenerator>();
		Transform lands = _worldGO.transform.Find("Lands");
		var flatLands = new Transform[lands.childCount];
		for (int i = 0; i < flatLands.Length; i++)
			flatLands[i] = lands.GetChild(i);
		Set(generator, "_target", pet);
		Set(generator, "_flatLands", flatLands);
		Set(generator, "_distOffset", LAND_WIDTH);
		Set(generator, "_maxDist", 2f * LAND_WIDTH);

		GameObject obstacleLands = Obj("ObstacleLands", _worldGO);

		// A rock on the way.
		ObstacleLand rockLand = NewObstacleLand(obstacleLands, "RockLand", 60f, 30f);
		LandGround(rockLand.gameObject, "Ground", 0f, 30f, GROUND_TOP, 2f);
		Killer(rockLand.gameObject, "Rock", 15f, GROUND_TOP + 0.75f, 1.5f, 1.5f);

		// A pond between two banks: the water drowns; its bridge shows only on a revive.
		ObstacleLand pondLand = NewObstacleLand(obstacleLands, "PondLand", 150f, 30f);
		LandGround(pondLand.gameObject, "LeftBank", 0f, 8f, GROUND_TOP, 8f);
		LandGround(pondLand.gameObject, "RightBank", 22f, 30f, GROUND_TOP, 8f);
		LandGround(pondLand.gameObject, "PondFloor", 8f, 22f, GROUND_TOP - 6f, 2f);
		GameObject water = Obj("Water", pondLand.gameObject, 15f - LAND_WIDTH / 2f, GROUND_TOP - 3.5f);
		Box(water, 14f, 5f, 2f, true);
		Sprite(water);
		water.AddComponent<WaterKillerController>();
		Set(pondLand, "_bridgeGO", LandGround(pondLand.gameObject, "Bridge", 8f, 22f, GROUND_TOP, 0.5f));

		// Spikes, two of them.
		ObstacleLand spikeLand = NewObstacleLand(obstacleLands, "SpikeLand", 250f, 30f);
		LandGround(spikeLand.gameObject, "Ground", 0f, 30f, GROUND_TOP, 2f);
		Killer(spikeLand.gameObject, "Spike1", 10f, GROUND_TOP + 1f, 1f, 2f);
		Killer(spikeLand.gameObject, "Spike2", 20f, GROUND_TOP + 1f, 1f, 2f);

		Set(generator, "_obstacleLands", new ObstacleLand[] { rockLand, pondLand, spikeLand });
	}

	/// <summary>
	/// An obstacle land, hidden until LandGenerator places it (at height 0: its parts are set at
	/// their heights in the world).
	/// </summary>
	static ObstacleLand NewObstacleLand(GameObject parent, string name, float firstAppearDist, float width)
	{
		GameObject go = Obj(name, parent);
		ObstacleLand land = go.AddComponent<ObstacleLand>();
		land.firstAppearDist = firstAppearDist;
		land.width = width;
		go.SetActive(false);
		return land;
	}

	/// <summary>
	/// Solid ground of an obstacle land from x from to x to along it (0 is where the land begins),
	/// its top at top.
	/// </summary>
	static GameObject LandGround(GameObject land, string name, float from, float to, float top, float height)
	{
		GameObject go = Obj(name, land, (from + to) / 2f - LAND_WIDTH / 2f, top - height / 2f);
		Box(go, to - from, height, 4f);
		Sprite(go, "Ground");
		return go;
	}

	/// <summary>
	/// A killer obstacle: a trigger tagged Killer that knocks a mutation off the pet, or kills him.
	/// x is along its obstacle land (0 where the land begins) when it has one.
	/// </summary>
	static GameObject Killer(GameObject parent, string name, float x, float y, float width, float height)
	{
		GameObject go = Obj(name, parent, parent != null ? x - LAND_WIDTH / 2f : x, y);
		go.tag = TAG_KILLER;
		go.layer = LayerMask.NameToLayer(LAYER_KILLER);
		Box(go, width, height, 2f, true);
		Sprite(go);
		go.AddComponent<KillerController>();
		return go;
	}

	/// <summary>
	/// ObstacleGenerator puts one of these 30 units ahead of the pet every 100: the first two on
	/// the ground, the others higher and higher in the air (the further he is, the more of them
	/// it picks from). Hidden until placed.
	/// </summary>
	static void BuildObstacles()
	{
		GameObject holder = Obj("Obstacles", _worldGO);
		float[][] obstacles =
		{
			// y, width, height
			new float[] { GROUND_TOP + 1f, 1f, 2f },
			new float[] { GROUND_TOP + 0.5f, 1.5f, 1f },
			new float[] { GROUND_TOP + 7f, 1f, 1f },
			new float[] { GROUND_TOP + 12f, 1.5f, 2f },
			new float[] { GROUND_TOP + 16f, 3f, 1f },
			new float[] { GROUND_TOP + 20f, 2f, 2f },
		};
		string[] names = { "Cactus", "Stone", "Bird", "Balloon", "Plane", "Meteor" };
		var gos = new GameObject[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			float[] o = obstacles[i];
			gos[i] = Killer(null, names[i], 0f, o[0], o[1], o[2]);
			gos[i].transform.parent = holder.transform;
			gos[i].SetActive(false);
		}
		Set(Obj("ObstacleGenerator", _worldGO).AddComponent<ObstacleGenerator>(), "_obstacles", gos);

		// The particles of a hit (KillerController).
		GameObject explosion = Obj("Explosion", _worldGO);
		explosion.AddComponent<ParticleSystem>();
		explosion.AddComponent<ExplosionInstance>();
	}

	/// <summary>
	/// The background props PropGenerator shows once unlocked (numUnlockedProps, a reward box
	/// unlocks the next one), behind the pet.
	/// </summary>
	static void BuildProps()
	{
		GameObject holder = Obj("Props", _worldGO);
		string[] names = { "Tree", "Windmill", "Castle" };
		var props = new GameObject[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			props[i] = Obj(names[i], holder, 0f, GROUND_TOP + 3f);
			props[i].transform.localPosition = new Vector3(0f, GROUND_TOP + 3f, 5f);
			Sprite(props[i]);
		}
		Obj("PropGenerator", _worldGO).AddComponent<PropGenerator>().propGOs = props;
	}

	/// <summary>
	/// The reward chest and the bonus box ScoreManager drops ahead of the pet at their distances
	/// (they open when he reaches them), and the marker of his furthest distance.
	/// </summary>
	static void BuildBoxes()
	{
		foreach (string name in new[] { "RewardBox", "BonusBox" })
		{
			GameObject box = Obj(name, _worldGO);
			Sprite(box);
			Box(box, 1.5f, 1.5f, 2f, true);
			Anim(box, "Open");
			if (name == "RewardBox")
				box.AddComponent<RewardBox>();
			else
				box.AddComponent<BonusBox>();
		}

		GameObject marker = Obj("LastProgressMarker", _worldGO);
		Sprite(marker, "Flag");
		LastProgressMarker lastProgress = marker.AddComponent<LastProgressMarker>();
		lastProgress.spawnOffset = new Vector3(0f, GROUND_TOP + 2f, 0f);
		GameObject text = Obj("DistanceText", marker, 0f, 1.5f);
		text.AddComponent<MeshRenderer>();
		lastProgress.distanceLabel = text.AddComponent<TextMesh>();
	}

	#endregion

	#region Reward panel

	/// <summary>
	/// The panel a reward or bonus box opens (UIProgressReward, hidden until then): a slot per
	/// reward (icon, amount, the syringe's preview) or the background prop won, and OK, which
	/// gives them. The back key does not close it.
	/// </summary>
	static void BuildRewardPanel()
	{
		UIProgressReward reward = Obj("UIProgressReward", uiRoot).AddComponent<UIProgressReward>();
		GameObject panel = Panel(reward);
		Set(reward, "_allowBackPressed", false);
		reward.bgSprite = Obj("Background", panel, 0f, 0f, typeof(UISprite)).GetComponent<UISprite>();
		Label(panel, "Title", "Rewards", 0f, 250f);

		reward.grid = Obj("Grid", panel, -270f, 0f).AddComponent<UIGrid>();
		reward.grid.cellWidth = 180f;
		// Four: a reward box (coins, lives) and a bonus box (syringe, coins) reached together.
		reward.rewardSlots = new UIRewardSlot[4];
		for (int i = 0; i < reward.rewardSlots.Length; i++)
			reward.rewardSlots[i] = RewardSlot(reward.grid.gameObject, "RewardSlot" + (i + 1));

		reward.bgRewardGO = Obj("BackgroundReward", panel);
		UIBackgroundLoader loader = reward.bgRewardGO.AddComponent<UIBackgroundLoader>();
		loader.backgroundHolderTF = Obj("Holder", reward.bgRewardGO).transform;
		loader.itemNameLabel = Label(reward.bgRewardGO, "ItemName", string.Empty, 0f, -150f);
		reward.bgRewardGO.SetActive(false);

		GameObject ok = Button(panel, "OkButton", reward, "OnHideClick", 0f, -300f);
		Label(ok, "Text", "OK");
		panel.SetActive(false);
		Fill(reward);
	}

	/// <summary>
	/// A reward slot: an icon per kind of reward (its caption stands for the picture), the amount,
	/// and the preview of a syringe won (with the syringe icon).
	/// </summary>
	static UIRewardSlot RewardSlot(GameObject grid, string name)
	{
		UIRewardSlot slot = Obj(name, grid).AddComponent<UIRewardSlot>();
		GameObject go = slot.gameObject;
		slot.syringeRewardGO = RewardIcon(go, "SyringeReward", "Syringe");
		slot.lifeRewardGO = RewardIcon(go, "LifeReward", "Lives");
		slot.energyRewardGO = RewardIcon(go, "EnergyReward", "Energy");
		slot.poopRewardGO = RewardIcon(go, "PoopReward", "Coins");
		slot.skinnerBoxGO = RewardIcon(go, "SkinnerBoxReward", "Skinner Box");
		slot.rewardAmountLabel = Label(go, "Amount", string.Empty, 0f, -80f);
		slot.syringePopup = Fill(Obj("SyringePopup", slot.syringeRewardGO, 0f, 120f).AddComponent<UISkinnerSyringePopUp>());
		return slot;
	}

	static GameObject RewardIcon(GameObject slot, string name, string caption)
	{
		GameObject icon = Obj(name, slot, 0f, 0f, typeof(UISprite));
		Label(icon, "Caption", caption, 0f, -40f);
		icon.SetActive(false);
		return icon;
	}

	#endregion
}
