/*
 * ClearUnclaimedSyringes has an empty body, so calling it changes nothing.
 */
using UnityEngine;

public class SyringeUIController : MonoBehaviour
{
	public void ClearUnclaimedSyringes()
	{
	}
}
