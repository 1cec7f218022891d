/*
 * Exposes the popup UI root as a static GameObject that Awake sets, plus an instance that is found
 * in the scene lazily and then cached.
 */
using UnityEngine;

public class UIPopUps : MonoBehaviour
{
    
    // =========================================
    // ============ Getters/Setters ============
    // =========================================

    public static GameObject myGO { get; private set; }


    // =========================================
    // ============ Local functions ============
    // =========================================
    
    private void Awake()
    {
        // myGO stays null until this Awake has run, because nothing else assigns it.
        myGO = gameObject;
    }

	// =========================================
	// ============ Singleton ============
	// =========================================

	private static UIPopUps _instance;

    /// <summary>
    /// The scene search runs only while _instance is null, and only this getter assigns it, so the
    /// first result found is reused.
    /// </summary>
    public static UIPopUps instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<UIPopUps>();
            }

            return _instance;
        }
    }
}
