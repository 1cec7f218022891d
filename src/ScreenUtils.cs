using UnityEngine;

public static class ScreenUtils
{
	/// <summary>
	/// Screen width over height: 0.5625 for a 9:16 phone held upright, 0.75 for a 4:3 tablet.
	/// </summary>
	public static float ratio
	{
		get { return (float)Screen.width / Screen.height; }
	}
}
