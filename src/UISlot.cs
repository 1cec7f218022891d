/*
 * Base shop slot. UpdateSlot stores the PurchaseData and writes the price label, prefixing "$" for
 * real money and turning on the coin icon for coin prices. Pressed applies the stored purchase
 * through ShopManager, so UpdateSlot must run before a press.
 */
using UnityEngine;

public class UISlot : MonoBehaviour
{
    [SerializeField]
    protected UILabel _productNameLabel;
    [SerializeField]
    protected UILabel _productDescriptionLabel;
    [SerializeField]
    protected UILabel _productPriceLabel;
    [SerializeField]
    protected UISprite _poopIconSprite;

    /// <summary>
    /// Set by UpdateSlot; Pressed reads its purchaseId, so it must be set before a press.
    /// </summary>
    public PurchaseData productData { get; protected set; }

	public virtual void Pressed ()
	{
        ShopManager.ApplyPurchase(productData.purchaseId, true);
    }

    public void UpdateSlot (PurchaseData data)
    {
        productData = data;
        if (_productPriceLabel != null)
        {
            Cost cost = productData.cost;

            string priceSymbol = string.Empty;

            // The coin icon is only switched on here, never off.
            if (cost.currencyType == CurrencyType.Coin && _poopIconSprite != null)
            {
                _poopIconSprite.gameObject.SetActive(true);
            }

            if (cost.currencyType == CurrencyType.Money)
            {
                priceSymbol = "$";
            }

            // A money cost of 2.99 shows "$2.99"; a coin cost of 50 shows "50" next to the icon.
            _productPriceLabel.text = priceSymbol + cost.value;
        }
    }
}
