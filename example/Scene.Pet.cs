using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Scene
{
	/// <summary>Names of the limbs under LimbRoot (mutation save paths are relative to it).</summary>
	public static readonly string[] LIMB_NAMES = { "Head", "Torso", "LeftArm", "RightArm", "LeftLeg", "RightLeg" };

	/// <summary>
	/// Brian, 2.4 x 3 units, standing on the ground at x 0 (PetAI.Born drops him from y 14):
	///   Pet (tag Player; MyPet, Rigidbody, collider, PetMovement, ClothingHandler, AccessoriesHandler)
	///     PetAnim (PetAI, PetAnimationController, the Animation with his clips)
	///       PetBody (PetController: tap to pat; his sprite)
	///         Body/LimbHolder (LimbRoot) / Head, Torso, ... (Limb, colliders on layer Limb)
	///         Mouth (PetMouthController trigger, up on the right at +1.7, +0.9: food falls in here)
	///         HeadTop (PetHeadController trigger on top: food falling on it is a concussion)
	/// The mouth is high enough that a food reaches it in less than the tube's second between two
	/// foods, so the tube closes (Full) before another one falls.
	/// </summary>
	static void BuildPet()
	{
		GameObject pet = Obj("Pet", null, 0f, GROUND_TOP + 1.5f);
		pet.tag = TAG_PLAYER;
		pet.layer = LayerMask.NameToLayer("Pet");
		Rigidbody rb = pet.AddComponent<Rigidbody>();
		rb.useGravity = true;
		// From the game's forces: a killer's knock-back is two impulses of 60, 60 (KillerController),
		// a poop burst twenty of 1.5, 1.5 (PetAI.DoPoop), a leg a steady push of 15 x its speed
		// (PetMovement) against the ground's friction (0.6 g). Mass 3 and drag 3 carry him about 13 m
		// (five body lengths) on a knock-back and a quarter of that on a burst, as the impulses
		// compare, and one leg still walks him on, at about 1 m/s (the reward box at 100 m in some
		// two minutes of walking). Mass 1 and no drag threw him hundreds of metres.
		rb.mass = 3f;
		rb.drag = 3f;
		Box(pet, 2.4f, 3f, 1f);
		pet.AddComponent<MyPet>();
		Fill(pet.AddComponent<PetMovement>());
		Fill(pet.AddComponent<ClothingHandler>());
		AccessoriesHandler accessories = pet.AddComponent<AccessoriesHandler>();
		Set(accessories, "_mouthHolderTF", Obj("MouthHolder", pet, 1.2f, 0.9f).transform);
		Set(accessories, "_eyeHolderTF", Obj("EyeHolder", pet, 0.4f, 1f).transform);

		// The project's physics settings: a killer meets the Pet layer alone, which holds only his
		// root box (what is under PetAnim is on Default, his limbs on Limb), so a hit reports once.
		GameObject petAnim = Obj("PetAnim", pet);
		petAnim.layer = 0;
		Physics.IgnoreLayerCollision(LayerMask.NameToLayer(LAYER_KILLER), 0);
		Physics.IgnoreLayerCollision(LayerMask.NameToLayer(LAYER_KILLER), LayerMask.NameToLayer(LAYER_LIMB));
		PetAI petAI = petAnim.AddComponent<PetAI>();
		PetAnimationController animController = petAnim.AddComponent<PetAnimationController>();
		animController.anim = PetAnimation(petAnim);
		Fill(animController);
		petAI.petAnimController = animController;

		GameObject petBody = Obj("PetBody", petAnim);
		Sprite(petBody, "Brian");
		// Deeper than the other boxes, so a touch on Brian finds his body first.
		Box(petBody, 2.4f, 3f, 2f);
		Set(petBody.AddComponent<PetController>(), "_draggable", false);

		GameObject body = Obj("Body", petBody);
		GameObject limbHolder = Obj("LimbHolder", body);
		Fill(limbHolder.AddComponent<LimbRoot>());
		float[][] limbBoxes =
		{
			// x, y, width, height
			new float[] { 0f, 0.8f, 2f, 1.4f },
			new float[] { 0f, -0.5f, 1.8f, 1.2f },
			new float[] { -1.1f, -0.3f, 0.4f, 0.9f },
			new float[] { 1.1f, -0.3f, 0.4f, 0.9f },
			new float[] { -0.5f, -1.3f, 0.5f, 0.4f },
			new float[] { 0.5f, -1.3f, 0.5f, 0.4f },
		};
		for (int i = 0; i < LIMB_NAMES.Length; i++)
		{
			float[] b = limbBoxes[i];
			GameObject limb = Obj(LIMB_NAMES[i], limbHolder, b[0], b[1]);
			limb.layer = LayerMask.NameToLayer(LAYER_LIMB);
			Box(limb, b[2], b[3], 1.5f);
			limb.AddComponent<Limb>();
		}

		// Wide open and clear of the body and the head trigger, even for a spinning food.
		GameObject mouth = Obj("Mouth", petBody, 1.7f, 0.9f);
		Sprite(mouth);
		Box(mouth, 0.8f, 0.6f, 1f, true);
		mouth.AddComponent<PetMouthController>();

		GameObject headTop = Obj("HeadTop", petBody, 0f, 1.65f);
		Box(headTop, 1.8f, 0.3f, 1f, true);
		headTop.AddComponent<PetHeadController>();

		Set(_mainCameraGO.GetComponent<CameraPos>(), "_targetTF", pet.transform);
		_screenshotCameraGO.GetComponent<ScreenshotCamera>()._targetTF = pet.transform;
	}

	/// <summary>
	/// The hints UIHints turns on (blank art: a label on each, so `show` prints them while shown):
	/// pat the bored pet, drag the tube down for the hungry one.
	/// </summary>
	static void BuildNeedHints()
	{
		UIHints hints = uiRoot.GetComponentInChildren<UIHints>(true);
		Label(hints.boredHintGO, "Hint", "tap Brian");
		Label(hints.foodHintGO, "Hint", "drag the tube down");
	}

	/// <summary>
	/// Brian's Animation: a clip for each looping state and death (PetAnimState), each one-shot
	/// action (PetActionState) and the poke, revive and level-up.
	/// </summary>
	static Animation PetAnimation(GameObject go)
	{
		var names = new List<string>(Enum.GetNames(typeof(PetAnimState)));
		names.AddRange(Enum.GetNames(typeof(PetActionState)));
		names.Add(PetAnimationController.CLIP_POKE);
		names.Add(PetAnimationController.CLIP_REVIVE);
		names.Add(PetAnimationController.CLIP_LEVEL_UP);
		return Anim(go, names.ToArray());
	}
}
