using System;

/// <summary>
/// Enum values by name, as the databases and saves write them. An unknown name throws.
/// </summary>
public static class EnumUtils
{
	public static T Parse<T>(string value)
	{
		return (T)Enum.Parse(typeof(T), value);
	}
}
