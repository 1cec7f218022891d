/*
 * Coin shop panel that adds nothing to UIShop; all behaviour is inherited.
 */
using UnityEngine;

public class UICoinShop : UIShop
{

}
