using UnityEngine;

public static partial class Scene
{
	/// <summary>
	/// The machines, each waiting off screen above the view until its need shows it (the
	/// controllers compute where from the camera's viewport):
	/// FoodTube (drag it down to drop food), Shower (tap it to run the water, ShowerStream under it),
	/// LightSwitch (a child of the camera, tap it to switch the light), Syringe (drag it onto a limb).
	/// </summary>
	static void BuildMachines()
	{
		GameObject machines = Obj("Machines");

		GameObject foodTube = Obj("FoodTube", machines, 0f, 24f);
		Sprite(foodTube);
		// Triggers, as nothing bumps into the machines: the food spawns inside the tube.
		Box(foodTube, 1f, 2f, 1f, true);
		FoodTubeController tube = foodTube.AddComponent<FoodTubeController>();
		tube.arrowGO = Obj("arrowGO", foodTube, 0f, -1.4f);
		Sprite(tube.arrowGO);
		tube.lightsGO = Obj("lightsGO", foodTube, 0f, -0.8f);
		Sprite(tube.lightsGO);
		Fill(tube);

		GameObject shower = Obj("Shower", machines, 0f, 24f);
		Sprite(shower);
		Box(shower, 1.5f, 1f, 1f, true);
		ShowerController showerController = shower.AddComponent<ShowerController>();
		// The water reaches from under the shower head down to the ground.
		GameObject stream = Obj("ShowerStream", shower, 0f, -3.5f);
		Box(stream, 1.2f, 6f, 2f, true);
		ShowerStream showerStream = stream.AddComponent<ShowerStream>();
		showerStream.showerEmitter = Obj("showerEmitter", stream);
		Sprite(showerStream.showerEmitter, "Water");
		showerController.showerStream = showerStream;

		// Camera-local, as the switch moves with LeanTween.moveLocal; it hides itself on Awake.
		GameObject lightSwitch = Obj("LightSwitch", _mainCameraGO, -1.35f, 21f);
		lightSwitch.transform.localPosition = new Vector3(-1.35f, 21f, 10f);
		Sprite(lightSwitch);
		Box(lightSwitch, 0.8f, 1.2f, 1f, true);
		Fill(lightSwitch.AddComponent<LightBulbController>());

		GameObject syringe = Obj("Syringe", machines, 0f, 24f);
		Sprite(syringe);
		Box(syringe, 0.6f, 1.6f, 1f);
		Rigidbody syringeRB = syringe.AddComponent<Rigidbody>();
		syringeRB.isKinematic = true;
		syringeRB.useGravity = false;
		Anim(syringe, "Injecting");
		syringe.AddComponent<Draggable>();
		Fill(syringe.AddComponent<SyringeController>());
	}
}
