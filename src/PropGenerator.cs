/*
 * Manages a fixed array of scene props, of which only the first N are active; N is kept in the
 * server save under numUnlockedProps. When MyPet.distance passes a threshold, the next unlocked
 * prop moves 100 units past the threshold. The threshold then advances by a spacing that shrinks
 * as more props unlock, so the unlocked props are reused in turn. UnlockNextProp raises N, saves
 * it and returns a new copy of the newest prop, and a cloud merge rereads N.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class PropGenerator : MonoBehaviour
{
    private const string GS_NUM_UNLOCKED_PROPS = "numUnlockedProps";
    private static PropGenerator _instance = null;
    private static int _maxProps;
    /// <summary>
    /// Static so that the static UnlockNextProp and isUnlockable can read and change them.
    /// </summary>
    private static int _numUnlockedProps;

    public GameObject[] propGOs;

    private float _nextPropPosition;
    private GameObject _lastPropGO;
    private int index;

    public static bool isUnlockable
    {
        get { return _numUnlockedProps < _maxProps; }
    }

    private void Awake()
    {
        _instance = this;
        _maxProps = propGOs.Length;
        _numUnlockedProps = GameSaveManager.GetInt(GS_NUM_UNLOCKED_PROPS, 0, true);
        Init();
        GameSaveManager.serverGameSaveDownloadedEvent += OnServerGameSaveDownloaded;
    }

    private void OnDestroy()
    {
        GameSaveManager.serverGameSaveDownloadedEvent -= OnServerGameSaveDownloaded;
    }

    // The cloud's save merged after sign-in may hold more unlocked props than read in Awake.
    private void OnServerGameSaveDownloaded()
    {
        _numUnlockedProps = GameSaveManager.GetInt(GS_NUM_UNLOCKED_PROPS, 0, true);
        Init();
    }

    private void FixedUpdate()
    {
        if (MyPet.distance > _nextPropPosition)
        {
            SpawnNewProp();
            SetNextPropPos();
        }
    }

    private void Init()
    {
        for (int i = 0; i < _maxProps; i++)
        {
            // Prop i is active only when i is below the unlocked count; with 2 unlocked, props 0
            // and 1 are on.
            propGOs[i].SetActive(i < _numUnlockedProps);
        }
    }

    /// <summary>
    /// Returns null before any generator has woken. N is raised and saved only while below the
    /// array length, yet a copy of prop N-1 is returned either way.
    /// </summary>
    public static Transform UnlockNextProp()
    {
        if (_instance == null)
        {
            return null;
        }

        if (isUnlockable)
        {
            GameSaveManager.SetInt(GS_NUM_UNLOCKED_PROPS, ++_numUnlockedProps);
            _instance.Init();
        }

        Transform newProp = Instantiate(_instance.propGOs[_numUnlockedProps - 1]).transform;
        // Copies the source prop's name onto the new instance.
        newProp.name = _instance.propGOs[_numUnlockedProps - 1].name;
        return newProp;
    }

    private void SpawnNewProp()
    {
        _lastPropGO = propGOs[index];
        var position = _lastPropGO.transform.position;
        position.x = _nextPropPosition + 100;
        _lastPropGO.transform.position = position;

        index++;
        // The index wraps at the unlocked count, not at the array length, so locked props are
        // never moved.
        if (index >= _numUnlockedProps)
        {
            index = 0;
        }
    }

    private void SetNextPropPos()
    {
        if (_numUnlockedProps > 0)
        {
            // Integer division: with 3 props unlocked the spacing is 160 / 3 = 53, and with 4 it
            // is 40.
            _nextPropPosition = MyPet.distance + (160 / _numUnlockedProps);
        }
    }
}
