/// <summary>
/// Texts shown to the player. The game has no translations: the key is the English text itself,
/// formatted with its arguments.
/// </summary>
public static class LocalizeUtils
{
	public static string Localize(this string key)
	{
		return key;
	}

	public static string Localize(string key, params object[] args)
	{
		if (args == null || args.Length == 0)
		{
			return key;
		}
		return string.Format(key, args);
	}

	/// <summary>
	/// The word as it reads for count things, for example ("mutation", 2) gives "mutations".
	/// </summary>
	public static string LocalizePlural(string key, int count)
	{
		string word = key.Localize();
		return count == 1 ? word : word + "s";
	}
}
