/// <summary>
/// Small string helpers: splitting, and the characters allowed in a typed name.
/// </summary>
public static class StringUtils
{
	public static string[] GetStringArrayBy(string value, char separator)
	{
		return value.Split(separator);
	}

	/// <summary>
	/// True when every character is a Chinese (CJK) character.
	/// </summary>
	public static bool IsChinese(string s)
	{
		if (string.IsNullOrEmpty(s))
		{
			return false;
		}
		foreach (char c in s)
		{
			if (c < '\u4e00' || c > '\u9fff')
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// True when every character is an English letter or a digit.
	/// </summary>
	public static bool IsEngOrNum(string s)
	{
		if (string.IsNullOrEmpty(s))
		{
			return false;
		}
		foreach (char c in s)
		{
			if (!((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9')))
			{
				return false;
			}
		}
		return true;
	}
}
