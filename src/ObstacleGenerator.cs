/*
 * Each time the pet's distance passes the next mark, hides the previous obstacle and shows a
 * random one 30 units ahead of the pet. The first mark is 100, and each later mark is 100 further
 * on.
 */
using UnityEngine;

public class ObstacleGenerator : MonoBehaviour
{
	[SerializeField]
	GameObject[] _obstacles;
	GameObject _lastObstacle;
	float _nextObstaclePos = 100;

	void FixedUpdate()
	{
		if (MyPet.distance > _nextObstaclePos) {
			SpawnNewObstacle ();
			SetNextObstaclePos ();
		}
	}

	void SpawnNewObstacle()
	{
		int maxIndex = 0;
		// Random.Range excludes its upper bound, so only indexes 0 to maxIndex - 1 are picked.
		// Distances of 50 or less reach the second branch.
		if (MyPet.distance > 50 && MyPet.distance < 200) {
			maxIndex = 2;
		} else if (MyPet.distance < 500) {
			maxIndex = 4;
		} else if (MyPet.distance < 1000) {
			maxIndex = 5;
		} else {
			maxIndex = 6;
		}

		if (maxIndex > _obstacles.Length)
			maxIndex = _obstacles.Length;
		
		if (_lastObstacle != null)
			_lastObstacle.SetActive (false);

		_lastObstacle = _obstacles [UnityEngine.Random.Range (0, maxIndex)];
		Vector3 pos = _lastObstacle.transform.position;
		pos.x = MyPet.distance + 30.0f;

		_lastObstacle.transform.position = pos;
		_lastObstacle.SetActive (true); 
	}

	void SetNextObstaclePos()
	{
		_nextObstaclePos += 100;
	}
}
