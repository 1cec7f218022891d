/*
 * Adds only a cached scene lookup of the instance; all need behaviour comes from NeedSystem.
 */
using UnityEngine;


public class LoveSystem : NeedSystem
{
    private static LoveSystem _instance;

    public static LoveSystem instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<LoveSystem>();
            }

            return _instance;
        }
    }
}
