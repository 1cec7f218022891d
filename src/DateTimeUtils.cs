using UnityEngine;
using System;
using System.Globalization;

/// <summary>
/// Dates kept as strings: DateTime.ToBinary written as a number, in PlayerPrefs and in the
/// mutation seeds' save strings.
/// </summary>
public static class DateTimeUtils
{
	public static string GetBinaryStringFromDataTime(DateTime dateTime)
	{
		return dateTime.ToBinary().ToString(CultureInfo.InvariantCulture);
	}

	public static DateTime GetDataTimeFromBinaryString(string binary)
	{
		return DateTime.FromBinary(long.Parse(binary, CultureInfo.InvariantCulture));
	}

	/// <summary>
	/// A missing or unreadable key gives defaultValue.
	/// </summary>
	public static DateTime GetPlayerPrefs(string key, DateTime defaultValue = default(DateTime))
	{
		if (!PlayerPrefs.HasKey(key))
		{
			return defaultValue;
		}

		long binary;
		if (long.TryParse(PlayerPrefs.GetString(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out binary))
		{
			return DateTime.FromBinary(binary);
		}
		return defaultValue;
	}

	public static void SetPlayerPrefs(string key, DateTime value)
	{
		PlayerPrefs.SetString(key, GetBinaryStringFromDataTime(value));
	}

	/// <summary>
	/// Countdown text, hours:minutes:seconds, for example 1:05:09. A time already passed shows
	/// 0:00:00.
	/// </summary>
	public static string TimeSpanToString(TimeSpan timeSpan)
	{
		if (timeSpan < TimeSpan.Zero)
		{
			timeSpan = TimeSpan.Zero;
		}
		return string.Format("{0}:{1:00}:{2:00}", (int)timeSpan.TotalHours, timeSpan.Minutes, timeSpan.Seconds);
	}
}
