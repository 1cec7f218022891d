/*
 * Base for pickup boxes that start hidden and, once triggered, hide themselves after half a
 * second. Hiding runs despawnedAction, which subclasses set to apply their effect.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;

public class InteractableBox : MonoBehaviour
{
    [FormerlySerializedAs("_spawnOffset")]
    public Vector3 spawnOffset = new Vector3(10, 6, 0);
    protected GameObject myGO;
    protected UnityEngine.Events.UnityAction despawnedAction;

    protected virtual void Awake()
    {
        Init();
    }

    protected virtual void Init()
    {
        myGO = gameObject;
        Toggle(false);
    }



    public virtual void Toggle(bool isShown = true)
    {
        myGO.SetActive(isShown);

        // Runs only when hiding and only if set; subclass callbacks clear it, so each effect fires
        // once.
        if (!isShown && despawnedAction != null)
            despawnedAction();
    }

    public virtual void Trigger()
    {
        StartCoroutine(DespawnCoroutine());
    }

    protected IEnumerator DespawnCoroutine()
    {
        yield return new WaitForSeconds(0.5f);
        Toggle(false);
    }
}
