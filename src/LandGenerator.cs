/*
 * Builds an endless strip of ground by recycling a fixed set of flat tiles and inserting obstacle
 * pieces at set distances. The next obstacle index and position are static, so WorldManager can
 * restore them through InitLandData and save them each second. Start sorts the obstacles, picks
 * the first one and lays the tiles out from the saved pet position. FixedUpdate then moves the
 * tile left behind the target to the front of a queue ordered by x.
 */
using UnityEngine;
using System;
using System.Collections;

public class LandGenerator : MonoBehaviour
{
    [SerializeField]
    float _maxDist = 10.0f;

    [SerializeField]
    float _distOffset = 2.0f;

    [SerializeField]
    Transform _target;

    [SerializeField]
    Transform[] _flatLands;
    Queue _lands = new Queue();

    [SerializeField]
    ObstacleLand[] _obstacleLands;

    public static int _nextObstacleIndex = 0;
    public static float _nextObstaclePos;

    Transform _furthestLand;

    float _maxTutorialDist;

    public static void InitLandData(int nextObstacle, float obstaclePos)
    {
        // A saved position of 0 means there is no saved world, so only the index is reset and
        // SetupFirstObstacle chooses the position.
        if (obstaclePos == 0.0f)
        {
            _nextObstacleIndex = 0;
        }
        else
        {
            _nextObstacleIndex = nextObstacle;
            _nextObstaclePos = obstaclePos;
        }
    }

    void SetupFirstObstacle()
    {
        // After sorting, the last obstacle has the largest firstAppearDist. Below that distance
        // obstacles come in order, and beyond it they are picked at random. Example with distances
        // 100, 300 and 600: a saved position of 350 is below 600, so it falls back to 100 with
        // index 0.
        _maxTutorialDist = _obstacleLands[_obstacleLands.Length - 1].firstAppearDist;
        _nextObstaclePos = _nextObstaclePos < _maxTutorialDist ? _obstacleLands[0].firstAppearDist : _nextObstaclePos;

        if (_nextObstaclePos < _maxTutorialDist)
        {
            for (int i = 0; i < _obstacleLands.Length; i ++)
            {
                // Points the index at the last obstacle whose appear distance is reached.
                if (_nextObstaclePos >= _obstacleLands[i].firstAppearDist)
                    _nextObstacleIndex = i;
            }
        }
    }

    void Start()
    {
        Array.Sort(_obstacleLands, delegate (ObstacleLand a, ObstacleLand b)
        {
            return a.firstAppearDist.CompareTo(b.firstAppearDist);
        });
        SetupFirstObstacle();

        CreateLands();
    }

    public void CreateLands()
    {
        // Tiles start 30 units behind the saved pet position, each placed _distOffset after the
        // previous one. Where an obstacle is inserted, its width is skipped.
        float newXPos = WorldManager.lastXPos - 30.0f;

        for (int i = 0; i < _flatLands.Length; i ++)
        {
            if (newXPos > _nextObstaclePos)
            {
                ObstacleLand obstacle = _obstacleLands[_nextObstacleIndex];
                Vector3 obstaclePos = obstacle.transform.position;
                obstaclePos.x = newXPos;
                obstacle.transform.position = obstaclePos;
                obstacle.gameObject.SetActive(true);
                newXPos += obstacle.width;
                // Fixed 200 gap for obstacles placed during this initial layout; the next one follows.
                _nextObstaclePos += 200.0f;
                _nextObstacleIndex = (_nextObstacleIndex + 1) % _obstacleLands.Length;
            }

            Vector3 landPos = _flatLands[i].position;
            landPos.x = newXPos;
            _flatLands[i].position = landPos;

            newXPos += _distOffset;
        }
    }

    void OnEnable()
    {
        // OnEnable runs before Start, so the queue order comes from the scene positions.
        // CreateLands then places tiles in that same array order, which keeps the queue sorted by
        // x.
        QueueLands();
    }

    void QueueLands()
    {
        Array.Sort(_flatLands, delegate (Transform a, Transform b)
        {
            return a.position.x.CompareTo(b.position.x);
        });
        _lands = new Queue(_flatLands);
        _furthestLand = _flatLands[_flatLands.Length - 1];
    }

    void FixedUpdate()
    {
        Transform closestLand = (Transform)_lands.Peek();

        if (_target.position.x - closestLand.position.x > _maxDist)
        {
            if (_furthestLand.position.x > _nextObstaclePos)
            {
                ObstacleLand obstacle = _obstacleLands[_nextObstacleIndex];
                obstacle.gameObject.SetActive(true);
                Vector3 obstaclePos = obstacle.transform.position;
                obstaclePos.x = _furthestLand.position.x + _distOffset;
                obstacle.transform.position = obstaclePos;

                // The tile goes right after the obstacle's far edge, and Vector3.right sets its y
                // and z to zero.
                closestLand.position = Vector3.right * (obstaclePos.x + obstacle.width);

                if (_nextObstaclePos < _maxTutorialDist)
                {
                    _nextObstacleIndex++;
                    _nextObstaclePos = _obstacleLands[_nextObstacleIndex].firstAppearDist;
                }
                else
                {
                    _nextObstacleIndex = UnityEngine.Random.Range(0, _obstacleLands.Length);
                    // Random.Range on ints excludes its upper bound, so the gap is 100 to 299.
                    _nextObstaclePos += UnityEngine.Random.Range(100, 300);
                }
            }
            else
            {
                closestLand.position = _furthestLand.position + Vector3.right * _distOffset;
            }
            _lands.Dequeue();
            _lands.Enqueue(closestLand);
            _furthestLand = closestLand;
        }
    }
}
