// Stand-in for the "Unbiased Time" asset-store plug-in (cheat-proof clock); here the engine stand-in's real-world clock.
using System;

public class UnbiasedTime
{
	private static readonly UnbiasedTime _instance = new UnbiasedTime();

	public static UnbiasedTime Instance
	{
		get { return _instance; }
	}

	public DateTime Now()
	{
		return UnityEngine.Engine.Now;
	}
}
