/*
 * Assigns a layer to a GameObject hierarchy by layer name or number. The name overloads resolve
 * the name with LayerMask.NameToLayer and forward to the number overloads.
 */
using UnityEngine;

public static class LayerUtils
{
	public static void SetLayerRecursively(GameObject go, string layerName)
	{
		SetLayerRecursively(go, LayerMask.NameToLayer(layerName));
	}
	
	public static void SetLayerRecursively(GameObject go, int layerNumber)
	{
		if(go == null) return;
		// Passing true to GetComponentsInChildren includes inactive objects and the root itself,
		// so every object in the hierarchy gets the layer.
		foreach(Transform trans in go.GetComponentsInChildren<Transform>(true))
		{
			trans.gameObject.layer = layerNumber;
		}
	}
	
	
	//Set layer recursively, but don't touch anything that has a component of the given type
	public static void SetLayerRecursivelyExcludeType(GameObject go, string layerName, System.Type type)
	{
		SetLayerRecursivelyExcludeType(go, LayerMask.NameToLayer(layerName), type);
	}

	public static void SetLayerRecursivelyExcludeType(GameObject go, int layerNumber, System.Type type)
	{
		if(go == null) return;
		// Iterating a Transform visits only its direct children, so the root keeps its own layer
		// and recursion goes deeper. A child that holds the excluded type is skipped along with
		// its entire subtree.
		foreach(Transform trans in go.transform)
		{
			if(trans.GetComponent(type) != null) continue;
			
			trans.gameObject.layer	=	layerNumber;
			SetLayerRecursivelyExcludeType(trans.gameObject, layerNumber, type);
		}
	}	
}
