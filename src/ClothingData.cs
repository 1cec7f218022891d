using System;

/// <summary>
/// A piece of clothing: its name (also the name of its prefab under Resources/Prefabs/Clothing/)
/// and the picture the shop shows (a PNG file).
/// </summary>
[Serializable]
public class ClothingData
{
	public string name;
	public string filePath;
}
