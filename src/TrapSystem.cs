/*
 * Turns on trap objects by index, posting a status message for each one, and can turn all of them
 * off. A cached scene lookup supplies the instance.
 */
using UnityEngine;


public class TrapSystem : MonoBehaviour 
{
    private static TrapSystem _instance;
    [SerializeField]
    private GameObject[] difficultyItems;

    public static TrapSystem instance
    {
        get
        {
            if (TrapSystem._instance == null)
            {
                TrapSystem._instance = FindObjectOfType<TrapSystem>();
            }

            return TrapSystem._instance;
        }
    }	

	public void EnableItem (int i)
	{
        Debug.Log("ENabling " + i);
		// An empty array, or an index at or past the end, is ignored with no status message.
		if (difficultyItems.Length > 0 && i < difficultyItems.Length) 
		{
            Debug.Log("ENabling ---  " + i);
            difficultyItems[i].SetActive (true);
            GameplayUIManager.UpdateStatus("NEW TRAP INSTALLED!");
        }		
	}

	public void DisableAllItems ()
	{
        for (int i = 0; i < difficultyItems.Length; i++) 
		{
			difficultyItems [i].SetActive (false);
		}
	}
}
