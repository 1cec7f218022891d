using UnityEngine;

public static partial class Scene
{
	/// <summary>Height of the main camera's half view, the size CameraPos settles on.</summary>
	public const float CAMERA_SIZE = 6f;

	/// <summary>The top of the ground the pet stands on.</summary>
	public const float GROUND_TOP = 3f;

	/// <summary>
	/// How far above the pet the camera stays (CameraPos). With it the food tube, shown a unit
	/// under the top of the view, is above the line it snaps to when dragged down (y 10.5).
	/// </summary>
	public const float CAMERA_ABOVE_PET = 1.2f;

	/// <summary>The main camera of the scene being built (Camera.main finds live objects only).</summary>
	static GameObject _mainCameraGO;
	static GameObject _screenshotCameraGO;

	/// <summary>
	/// The main camera: orthographic, tagged MainCamera, following the pet (CameraPos, target set
	/// with the pet) a little above it, so that the pet stands in the lower half of the screen and
	/// the machines come in from the top.
	/// </summary>
	static void BuildCamera()
	{
		float y = GROUND_TOP + 1.5f + CAMERA_ABOVE_PET;
		GameObject cameraGO = Obj("MainCamera", null, 0f, y);
		_mainCameraGO = cameraGO;
		cameraGO.tag = TAG_MAIN_CAMERA;
		cameraGO.transform.position = new Vector3(0f, y, -10f);
		Camera camera = cameraGO.AddComponent<Camera>();
		camera.orthographic = true;
		camera.orthographicSize = CAMERA_SIZE;

		CameraPos cameraPos = cameraGO.AddComponent<CameraPos>();
		Set(cameraPos, "_xOffset", 3f);
		Set(cameraPos, "_yOffset", CAMERA_ABOVE_PET);
		Set(cameraPos, "_zOffset", -10f);
		// Above _yThreshold the camera climbs and zooms out with the pet by this ratio: at 0.8
		// (0.8² + 0.8³ > 1) a flying or knocked-up pet stays in the view.
		Set(cameraPos, "_ratio", 0.8f);

		Fill(cameraGO.AddComponent<CameraZoom>());

		// The camera that takes the pictures of the pet (death, selfies); it hides itself on
		// Start and is shown while it shoots. Its target is set with the pet.
		_screenshotCameraGO = Obj("ScreenshotCamera");
		_screenshotCameraGO.AddComponent<Camera>().orthographic = true;
		Fill(_screenshotCameraGO.AddComponent<ScreenshotCamera>());
	}

	/// <summary>Width of a flat land, the step LandGenerator lays them at (_distOffset).</summary>
	public const float LAND_WIDTH = 20f;

	/// <summary>How many flat lands LandGenerator recycles ahead of the pet.</summary>
	const int LAND_COUNT = 8;

	/// <summary>The world of the scene being built: the lands, obstacles, props and boxes go under it.</summary>
	static GameObject _worldGO;

	/// <summary>
	/// The ground the pet stands on: flat lands (solid boxes whose top is at GROUND_TOP), laid one
	/// after the other from 30 units behind the pet; LandGenerator (Scene.Travel) moves the one
	/// left behind to the front as the pet travels.
	/// </summary>
	static void BuildWorld()
	{
		_worldGO = Obj("World");
		GameObject lands = Obj("Lands", _worldGO);
		for (int i = 0; i < LAND_COUNT; i++)
		{
			// At height 0 with its box below GROUND_TOP, as LandGenerator sets a land's whole
			// position when it moves it past an obstacle.
			GameObject land = Obj("Land" + i, lands, i * LAND_WIDTH - 30f, 0f);
			Box(land, LAND_WIDTH, 2f, 4f).center = new Vector3(0f, GROUND_TOP - 1f, 0f);
			Sprite(land, "Ground");
		}
	}
}
