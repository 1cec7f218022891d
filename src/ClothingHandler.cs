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
		if (_wornGO != null)
		{
			Destroy(_wornGO);
		}

		_wornGO = (GameObject)Instantiate(Resources.Load(CLOTHING_FOLDER_PATH + clothing.name));
		_wornGO.name = clothing.name;

		Transform item = _wornGO.transform;
		item.SetParent(_clothingHolderTF);
		item.localPosition = Vector3.zero;
	}
}
