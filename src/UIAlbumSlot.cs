/*
 * One album picture cell: Init binds it to an AlbumItem, shows the item's texture at a fixed 350
 * by 350 size, and renames the GameObject from the pet number and the slot index.
 */
using UnityEngine;

public class UIAlbumSlot : MonoBehaviour
{
    public AlbumItem albumItem { get; protected set; }
    public UITexture _textureSprite;

    public int index { get; private set; }

    public void Init (AlbumItem aItem, int idex)
    {
        // Falls back to a UITexture on the same object when none was assigned.
        if (_textureSprite == null)
        {
            _textureSprite = GetComponent<UITexture>();
        }

        index = idex;
        albumItem = aItem;

        _textureSprite.mainTexture = albumItem.texture;

        _textureSprite.width = _textureSprite.height = 350;

        // Pet number 7 at index 3 gives "AlbumSlot7_03"; D2 pads the index to two digits.
        name = string.Format("AlbumSlot{0}_{1:D2}", albumItem.petNumber, idex);
    }
}
