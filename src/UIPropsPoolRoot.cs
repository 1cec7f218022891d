/*
 * Makes this object the parent for props added through the static Instantiate, which works only
 * after Awake has stored the object.
 */
using UnityEngine;

public class UIPropsPoolRoot : MonoBehaviour {

	static GameObject _myGO;
	
	void Awake()
	{
		_myGO	=	this.gameObject;
	}
	
	public static GameObject Instantiate(GameObject prefab)
	{
		return NGUITools.AddChild(_myGO, prefab);
	}
}
