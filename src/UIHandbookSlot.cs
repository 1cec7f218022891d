/*
 * Album slot that holds a handbook item. Init stores the item and shows its texture at
 * pixel-perfect size, and handbookItem casts the stored item back to its type.
 */
using UnityEngine;

public class UIHandbookSlot:UIAlbumSlot
{
    public HandbookItem handbookItem
    {
        get
        {
            return (HandbookItem)albumItem;
        }
    }

    public void Init(HandbookItem hItem)
    {
        albumItem = hItem;
        _textureSprite.mainTexture = hItem.texture;
        _textureSprite.MakePixelPerfect();
    }
}
