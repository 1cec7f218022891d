// Stand-in for NGUI's helpers (NGUITools, NGUIMath); NGUI is a UI plug-in not available here.
using UnityEngine;

public static class NGUITools
{
	// A clone of prefab under parent, at its origin with no rotation and unit scale, on the parent's layer.
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab);
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}
}

public static class NGUIMath
{
	// Puts trans at the UI position that overlays worldPos as worldCam sees it.
	public static void OverlayPosition(Transform trans, Vector3 worldPos, Camera worldCam)
	{
		Vector3 viewport = worldCam.WorldToViewportPoint(worldPos);
		trans.position = UICamera.mainCamera.ViewportToWorldPoint(viewport);
		Vector3 local = trans.localPosition;
		local.z = 0f;
		trans.localPosition = local;
	}
}
