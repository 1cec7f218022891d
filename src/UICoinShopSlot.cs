/*
 * Coin shop slot that adds nothing to UISlot; all behaviour is inherited.
 */
using UnityEngine;

public class UICoinShopSlot : UISlot
{

}
