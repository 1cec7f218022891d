using System.Collections;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The skinner box in the world: DropBox shows it, draws its prize (SkinnerManager) and gives it,
/// then the box goes away after OPEN_SECONDS. A syringe prize is announced with
/// skinnerBoxToggledEvent(true) so its pop-up shows over the box.
/// </summary>
public class SkinnerBox : MonoBehaviour
{
	private const float OPEN_SECONDS = 2.5f;
	private const float COIN_POP_UP_INTERVAL = 0.05f;

	private static SkinnerBox _instance;

	/// <summary>
	/// Boxes dropped and not gone yet; the box hides when the last one is done.
	/// </summary>
	private int _openBoxCount;

	public static event UnityAction<bool> skinnerBoxToggledEvent;

	[SerializeField] private GameObject _boxGO;

	/// <summary>
	/// Where the box is on the game camera's view.
	/// </summary>
	public static Vector3 myViewportPosition
	{
		get { return Camera.main.WorldToViewportPoint(_instance._boxGO.transform.position); }
	}

	private void Awake()
	{
		_instance = this;
		_boxGO.SetActive(false);
	}

	public static void DropBox()
	{
		_instance.Drop();
	}

	private void Drop()
	{
		SkinnerManager.GenerateSkinnerPrize();
		SkinnerPrize prize = SkinnerManager.skinnerPrize;
		Debug.Log("SkinnerBox:Drop - prize=" + prize);
		// The count to the next box starts now.
		SkinnerManager.ResetSkinnerTime();

		_openBoxCount++;
		_boxGO.SetActive(true);
		StartCoroutine(OpenBoxCoroutine(prize));
	}

	private IEnumerator OpenBoxCoroutine(SkinnerPrize prize)
	{
		int coins = 0;
		Syringe syringe = null;

		switch (prize)
		{
			case SkinnerPrize.Coin1:
				coins = Constants.SKINNER_COIN_PRIZE_1;
				break;
			case SkinnerPrize.Coin2:
				coins = Constants.SKINNER_COIN_PRIZE_2;
				break;
			case SkinnerPrize.Tutorial2:
				coins = Constants.SKINNER_COIN_PRIZE_3;
				break;
			case SkinnerPrize.SyringeCommon:
			case SkinnerPrize.Tutorial1:
				syringe = SyringeManager.GainRandomSyringeByRarity(Rarity.Common);
				break;
			case SkinnerPrize.SyringeUncommon:
				syringe = SyringeManager.GainRandomSyringeByRarity(Rarity.Uncommon);
				break;
			case SkinnerPrize.SyringeRare:
				syringe = SyringeManager.GainRandomSyringeByRarity(Rarity.Rare);
				break;
			case SkinnerPrize.Limb:
				syringe = SyringeManager.GainRandomLimbSyringe();
				break;
			case SkinnerPrize.Life:
				BuyPetManager.UpdateAllowableBuyPetCount(1);
				GameAnalyticsManager.BonusLivesEvent("skinner", 1);
				UIPopup.PopUpText("Extra Life!");
				break;
			default:
				UIPopup.PopUpText("Empty Box!");
				break;
		}

		if (syringe != null)
		{
			GameAnalyticsManager.BonusSyringeEvent("skinner", syringe.mutationId);
			OnSkinnerBoxToggled(true);
		}

		if (coins > 0)
		{
			GameAnalyticsManager.BonusCoinsEvent("skinner", coins);
			for (int i = 0; i < coins; i++)
			{
				yield return new WaitForSeconds(COIN_POP_UP_INTERVAL);
				MoneyManager.DoCoinPopUp(_boxGO.transform.position);
			}
		}

		yield return new WaitForSeconds(OPEN_SECONDS);
		_openBoxCount--;
		if (_openBoxCount > 0)
			yield break;

		_boxGO.SetActive(false);
		OnSkinnerBoxToggled(false);
	}

	private static void OnSkinnerBoxToggled(bool isShown)
	{
		if (skinnerBoxToggledEvent != null)
			skinnerBoxToggledEvent(isShown);
	}
}
