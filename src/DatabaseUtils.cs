using UnityEngine;
using System;
using System.Globalization;

/// <summary>
/// Reads the cells of database rows and the game's saved strings. Numbers use '.' whatever the
/// device's language; a cell that can't be read gives the default.
/// </summary>
public static class DatabaseUtils
{
	public static int GetInt(string value, int defaultValue = 0)
	{
		int result;
		if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
		{
			return result;
		}
		return defaultValue;
	}

	public static float GetFloat(string value, float defaultValue = 0)
	{
		float result;
		if (float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out result))
		{
			return result;
		}
		return defaultValue;
	}

	public static string[] GetStringArrayBy(string value, string separator)
	{
		return value.Split(new string[] { separator }, StringSplitOptions.None);
	}

	/// <summary>
	/// Reads "x,y,z", for example "0.41,3.53,1.07".
	/// </summary>
	public static Vector3 GetVector3(string value, Vector3 defaultValue)
	{
		if (string.IsNullOrEmpty(value))
		{
			return defaultValue;
		}

		string[] values = value.Split(',');
		if (values.Length != 3)
		{
			return defaultValue;
		}

		float x, y, z;
		if (!float.TryParse(values[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x) ||
			!float.TryParse(values[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y) ||
			!float.TryParse(values[2], NumberStyles.Float, CultureInfo.InvariantCulture, out z))
		{
			return defaultValue;
		}
		return new Vector3(x, y, z);
	}

	public static string Vector3ToString(Vector3 v, char separator)
	{
		return string.Format(CultureInfo.InvariantCulture, "{0}{3}{1}{3}{2}", v.x, v.y, v.z, separator);
	}
}
