using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Redeem codes, from the hidden entry in the settings: the code is typed in the input box and
/// posted to the server as "redeem_codes/CODE". The answer gives "coins" (a number). No answer
/// means an invalid code.
/// </summary>
public static class RedeemCodesManager
{
	private const string PATH_REDEEM_CODES = "redeem_codes/";
	private const int MAX_CODE_CHARACTERS = 12;

	public static void Toggle()
	{
		UIInputBox.DoToggle(true, OnCodeChanged, OnCodeConfirmed, null, MAX_CODE_CHARACTERS);
		UIInputBox.UpdateTitle(LocalizeUtils.Localize("Redeem Code"), LocalizeUtils.Localize("Enter your code"));
		UIInputBox.UpdateInput(string.Empty);
	}

	private static void OnCodeChanged()
	{
		UIInputBox.ToggleConfirmButton(UIInputBox.inputValue.Trim().Length > 0);
	}

	private static void OnCodeConfirmed()
	{
		string code = UIInputBox.inputValue.Trim().ToUpperInvariant();
		if (code.Length == 0)
			return;

		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters["code"] = code;
		ServerManager.Post(PATH_REDEEM_CODES + code, parameters,
			delegate(Hashtable result) { OnRedeemComplete(code, result); },
			OnRedeemFail);
	}

	private static void OnRedeemComplete(string code, Hashtable result)
	{
		if (result == null)
		{
			OnRedeemFail("RedeemCodesManager: empty answer for " + code);
			return;
		}

		Debug.Log("RedeemCodesManager:OnRedeemComplete - code=" + code);

		if (result.ContainsKey("coins"))
		{
			int coins = DatabaseUtils.GetInt(string.Empty + result["coins"], 0);
			MoneyManager.AddCoins(coins);
			GameAnalyticsManager.BonusCoinsEvent("redeem", coins);
		}

		UIMessageBox.DoShow(LocalizeUtils.Localize("Redeem Code"), LocalizeUtils.Localize("Code redeemed!"));
	}

	private static void OnRedeemFail(string error)
	{
		Debug.Log("RedeemCodesManager:OnRedeemFail - " + error);
		UIMessageBox.DoShow(LocalizeUtils.Localize("Redeem Code"), LocalizeUtils.Localize("Invalid code."));
	}
}
