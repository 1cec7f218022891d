/*
 * Spawns Ball prefabs from Resources at a random left or right screen edge and sends each toward
 * the pet. Init starts a coroutine that waits 3 to 5 seconds, spawns one ball, then starts the
 * next wait, so spawning repeats until Reset stops all coroutines. Each extra Init call adds
 * another chain. The instance property finds the scene's spawner on first use and caches it.
 */
using UnityEngine;
using System.Collections;

public class NightmareSpawner : MonoBehaviour
{
    private const float MAX_SPAWN_TIME = 5f;
    private const float MIN_SPAWN_TIME = 3f;

    public GameObject prefabNightmareGO;

    private static NightmareSpawner _instance;
    public static NightmareSpawner instance
    {
        get
        {
            if(_instance == null)
            {
                _instance = FindObjectOfType<NightmareSpawner>();
            }

            return _instance;
        }
    }

    public void Init()
    {
        StartCoroutine(SpawnNightmareCoroutine());
    }

    IEnumerator SpawnNightmareCoroutine()
    {
        float randTime = Random.Range(MIN_SPAWN_TIME, MAX_SPAWN_TIME);

        yield return new WaitForSeconds(randTime);

        SpawnNightmare();
    }

    private void SpawnNightmare()
    {
        // The integer Random.Range excludes its max, so randX is 0 or 1, the left or right
        // viewport edge. randY is any height from 0 to 1.
        int randX = Random.Range(0, 2);
        float randY = Random.value;
        
        Vector3 spawnPos = Camera.main.transform.position;

        spawnPos = new Vector3(randX, randY, spawnPos.z);
        spawnPos = Camera.main.ViewportToWorldPoint(spawnPos);
        // Flattened to z = 0 after the viewport conversion.
        spawnPos.z = 0f;

        GameObject ballGO = (GameObject)Instantiate(Resources.Load("Prefabs/Nightmare/Ball"), spawnPos, Quaternion.identity);

        Vector3 dir = MyPet.ai.myPosition - spawnPos;

        // Normalized, so each ball moves at one unit per second toward where the pet was at spawn
        // time.
        ballGO.GetComponent<Rigidbody>().velocity = dir.normalized;

        StartCoroutine(SpawnNightmareCoroutine());
    }

    public void Reset()
    {
        StopAllCoroutines();
    }
}
