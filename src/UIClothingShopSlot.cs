/*
 * Shop slot for a clothing item. UpdateSlot fills the base labels, then shows the clothing's name
 * and PNG texture. Pressing an unlocked slot puts the clothing on the pet instead of starting a
 * purchase.
 */
using UnityEngine;

public class UIClothingShopSlot : UIShopSlot {
	[SerializeField] protected UITexture _itemSprite;

	public ClothingData clothing { get; private set; }

	public override void Pressed() {
		if ( _lockGO.activeSelf ) {
			return;
		}

		MyPet.clothing.Wear( clothing );
	}

	public void UpdateSlot( ClothingShopItem clothingShopItem ) {
		base.UpdateSlot( clothingShopItem );

		clothing = clothingShopItem.clothingData;

		if ( _productNameLabel != null ) {
			_productNameLabel.text = clothing.name;
		}

		_itemSprite.mainTexture = FileUtils.LoadPNG( clothing.filePath );

		_itemSprite.MakePixelPerfect();
		_itemSprite.MarkAsChanged();
	}
}
