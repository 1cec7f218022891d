/*
 * Destroys its GameObject secondsToDestroySelf seconds (1 by default) after each enable.
 */
using System.Collections;
using UnityEngine;

public class SelfDestruct : MonoBehaviour
{
    [SerializeField]
    private float secondsToDestroySelf = 1f;

    /// <summary>
    /// Deactivating the object stops the coroutine, so re-enabling starts a fresh full countdown.
    /// </summary>
    void OnEnable()
    {
        StartCoroutine(DestroySelfCoroutine());
    }

    IEnumerator DestroySelfCoroutine()
    {
        yield return new WaitForSeconds(secondsToDestroySelf);
        
        Destroy(gameObject);
    }
}
