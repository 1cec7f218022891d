/*
 * The water stream under the shower. Toggle switches the emitter and the trigger collider
 * together. While the stream is on, a one-second loop adds one hygiene point for each tick the
 * player's collider is inside the stream. The trigger callbacks track which collider that is.
 * Turning the stream off clears the target and asks HygeneSystem to check for completion.
 */
using System.Collections;
using UnityEngine;

public class ShowerStream : MonoBehaviour
{
    private const float WATER_STREAM_UPDATE = 1f;

    public bool debugMode;

    public Collider targetCollider = null;

    public GameObject showerEmitter;

    public void Init()
    {
        targetCollider = null;
    }

    public void Toggle(bool toggle)
    {
        if (showerEmitter == null)
        {
            Debug.Log(name + " ShowerStream :: showerEmitter ParticleSystem was not referenced!");
            return;
        }

        showerEmitter.SetActive(toggle);
        GetComponent<Collider>().enabled = toggle;
        // Any running tick is stopped first, so switching on twice never runs two loops.
        StopAllCoroutines();

        if (!toggle)
        {
            targetCollider = null;
            // Turning the water off is the point at which HygeneSystem judges the wash.
            HygeneSystem.instance.CompletionCheck();
        }
        else
        {
            InitStream();
        }
    }

    private void InitStream()
    {
        if (debugMode)
        {
            Debug.Log(name + " ShowerStream :: InitStream()");
        }

        StartCoroutine(StreamUpdateCoroutine());
    }

    private IEnumerator StreamUpdateCoroutine()
    {
        yield return new WaitForSeconds(WATER_STREAM_UPDATE);
        SoakStreamedObjects();
    }

    private void SoakStreamedObjects()
    {
        if (MyPet.ai.CheckState(PetState.Dead) || GameManager.gameEnd)
        {
            return;
        }
        
        if (targetCollider != null)
        {
            HygeneSystem.instance.HygeneCheck(1);
        }

        // Rescheduling here forms the one-second loop, which ends when Toggle stops coroutines or
        // the pet is dead or the game is over.
        StartCoroutine(StreamUpdateCoroutine());
    }

    private void OnTriggerStay(Collider other)
    {
        if (!other.CompareTag("Player"))
        {
            return;
        }

        if (targetCollider == other)
        {
            return;
        }

        // OnTriggerStay fires on every physics step, so the collider is stored only when it
        // changes.
        targetCollider = other;
    }

    private void OnTriggerExit(Collider other)
    {
        if (!other.CompareTag("Player"))
        {
            return;
        }

        if (targetCollider == other)
        {
            // Cleared only when the collider leaving is the tracked one.
            targetCollider = null;
        }
    }
}
