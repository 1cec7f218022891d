using UnityEngine;

/// <summary>
/// Dresses the pet, on the pet's root next to MyPet. Like AccessoriesHandler, the clothing's prefab
/// is loaded from Resources by name and parented to its holder; the pet wears one piece at a time.
/// </summary>
public class ClothingHandler : MonoBehaviour
{
	const string CLOTHING_FOLDER_PATH = "Prefabs/Clothing/";

	[SerializeField] Transform _clothingHolderTF;

	GameObject _wornGO;

	public void Wear(ClothingData clothing)
	{
		Object prefab = Resources.Load(CLOTHING_FOLDER_PATH + clothing.name);
		if (prefab == null)
		{
			Debug.LogWarning("ClothingHandler:Wear - Not found: " + clothing.name);
			return;
		}

		if (_wornGO != null)
		{
			Destroy(_wornGO);
		}

		_wornGO = (GameObject)Instantiate(prefab);
		_wornGO.name = clothing.name;

		// Without a holder the clothing goes on the pet's root.
		Transform item = _wornGO.transform;
		item.SetParent(_clothingHolderTF != null ? _clothingHolderTF : transform);
		item.localPosition = Vector3.zero;
	}
}
