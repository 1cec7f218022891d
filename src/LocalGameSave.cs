using System;

/// <summary>
/// Progress kept on this device only. GameSaveManager reads and writes its public fields by name;
/// no key is kept here yet.
/// </summary>
[Serializable]
public class LocalGameSave
{
	public static LocalGameSave instance;

	public void Validate()
	{
	}
}
