// Stand-in for the game's billing service (BillingManager, in-app purchases through the store): nobody pays here.
using System;
using UnityEngine.Events;

public static class BillingManager
{
	private static bool _paysForTest = false;

	/// <summary>
	/// Only a test calls this; until it does, every purchase is refused as unpaid.
	/// </summary>
	public static void SetPaysForTest(bool pays)
	{
		_paysForTest = pays;
	}

	public static void Purchase(string productId, UnityAction onSuccess, UnityAction onFail)
	{
		if (_paysForTest)
		{
			Console.WriteLine("Billing: purchase of " + productId + " paid (test)");
			if (onSuccess != null)
			{
				onSuccess();
			}
			return;
		}

		Console.WriteLine("Billing: purchase of " + productId + " refused (unpaid)");
		if (onFail != null)
		{
			onFail();
		}
	}

	/// <summary>
	/// No store to ask, so the caller's fallback.
	/// </summary>
	public static string GetProductPriceString(string productId, string defaultValue)
	{
		return defaultValue;
	}
}
