/*
 * Keeps two save objects, ServerGameSave.instance and LocalGameSave.instance, and stores each as a
 * BinaryFormatter file under Application.persistentDataPath. Every typed Get and Set helper goes
 * through GetObject or SetObject, which read or write the public field whose name is the key on
 * the chosen instance. A write to the server save also asks SaveOnline to upload a Play Game
 * Services snapshot, with automatic uploads spaced at least 30 seconds apart. Disk writes happen
 * only in Save, which runs on pause and quit. After sign-in the cloud snapshot is loaded and
 * merged into the server save, announced through serverGameSaveDownloadedEvent when the merge
 * reports a change, and then uploaded again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using UnityEngine;
using UnityEngine.Events;
using Prime31;

/// <summary>
/// Handle 3 things around player save
/// 1. Save to local file only
///    + Player progress => necessary fields which require not changing
///    + GameState => various fields which can be changed, can include complex logic data
/// 2. Save + load local file for local game save
/// 3. Save + sync with server + local file for server game save
/// </summary>
public class GameSaveManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake by whichever component wakes last, or created on demand by the instance
    /// getter.
    /// </summary>
    private static GameSaveManager _instance;

    /// <summary>
    /// The server file holds the same object that DoSaveOnline uploads. The local file's object is
    /// never sent anywhere by this class.
    /// </summary>
    private const string FILENAME_SERVER_GAME_SAVE = "Physics.dat";
    private const string FILENAME_LOCAL_GAME_SAVE = "Graphics.dat";
    private static bool _isInitialized;

    public bool debugMode;

    /// <summary>
    /// Raised from OnLoadSnapshotSucceeded only when Merge returns true, so listeners can reread
    /// values that a cloud merge may have changed.
    /// </summary>
    public static event UnityAction serverGameSaveDownloadedEvent;
    /// <summary>
    /// Holds the single pending delayed upload, so that a later SaveOnline can stop it before
    /// scheduling or sending another.
    /// </summary>
    private static IEnumerator waitAndSaveOnlineCoroutine;
    /// <summary>
    /// Unscaled time of the last upload request. Starting at -10 means an AutoSync early in the
    /// session is still deferred: at 5s the gap is 15, so the wait is 15 more seconds.
    /// </summary>
    private static float lastSaveOnlineTime = -10f;

    /// <summary>
    /// Both saves are read from disk before the first Get or Set.
    /// </summary>
    static GameSaveManager()
    {
        Load(true);
        Load(false);
    }

    /// <summary>
    /// When no manager has woken yet, this creates a persistent GameObject with this component.
    /// AddComponent runs Awake at once, which also assigns _instance and hooks the Play Game
    /// Services events.
    /// </summary>
    public static GameSaveManager instance
    {
        get
        {
            if (_instance == null)
            {
                var go = new GameObject("GameSaveManager");
                _instance = go.AddComponent<GameSaveManager>();
                DontDestroyOnLoad(go);
            }
            return _instance;
        }
    }

    /// <summary>
    /// Rebuilt on every access by joining Application.persistentDataPath with the file name.
    /// </summary>
    private static string serverGameSaveFilePath
    {
        get
        {
            return Path.Combine(Application.persistentDataPath, FILENAME_SERVER_GAME_SAVE);
        }
    }

    private static string localGameSaveFilePath
    {
        get
        {
            return Path.Combine(Application.persistentDataPath, FILENAME_LOCAL_GAME_SAVE);
        }
    }

    /// <summary>
    /// Each subscription is removed in OnDestroy, so a destroyed manager is not called back by
    /// GPGManager.
    /// </summary>
    private void Awake()
    {
        _instance = this;

        GPGManager.authenticationSucceededEvent += OnAuthenticationSucceeded;
        GPGManager.loadSnapshotSucceededEvent += OnLoadSnapshotSucceeded;
        GPGManager.saveSnapshotSucceededEvent += OnSaveSnapshotSucceeded;
        GPGManager.saveSnapshotFailedEvent += OnSaveSnapshotFailed;
    }

    private void OnDestroy()
    {
        GPGManager.authenticationSucceededEvent -= OnAuthenticationSucceeded;
        GPGManager.loadSnapshotSucceededEvent -= OnLoadSnapshotSucceeded;
        GPGManager.saveSnapshotSucceededEvent -= OnSaveSnapshotSucceeded;
        GPGManager.saveSnapshotFailedEvent -= OnSaveSnapshotFailed;
    }

    private void Start()
    {
        _isInitialized = true;

        if (debugMode)
        {
            PrintPluginParameters();
        }
    }

    private static void OnServerGameSaveDownloaded()
    {
        if (serverGameSaveDownloadedEvent != null)
        {
            serverGameSaveDownloadedEvent();
        }
    }
    #region Generic functions

    #region Object

    /// <summary>
    /// Get a particular field of class ServerGameSave or LocalGameSave, from their singleton instance
    /// </summary>
    /// <param name='key'>
    /// The field name
    /// </param>
    /// <param name='defaultValue'>
    /// The default value
    /// </param>
    public static object GetObject(string key, object defaultValue, bool isServerGameSave)
    {
        try
        {
            Type type = isServerGameSave ? typeof(ServerGameSave) : typeof(LocalGameSave);
            // A key that names no public field makes GetField return null, so GetValue throws and
            // the catch returns defaultValue. A field that exists but holds null is returned as
            // null, not replaced by the default.
            FieldInfo field = type.GetField(key);
            // The cast to object lets the conditional choose between the two unrelated save types.
            return field.GetValue(isServerGameSave ? ServerGameSave.instance : (object)LocalGameSave.instance);
        }
        catch (Exception ex)
        {
            Debug.LogWarning(string.Format("GameSaveManager:GetObject - Cannot find key={0}, isServerGameSave={1}, error={2}",
                                           key, isServerGameSave, ex));
            return defaultValue;
        }
    }
    #endregion

    #region Object Type

    /// <summary>
    /// Set a particilar field of class ServerGameSave or LocalGameSave, on their singleton instance
    /// </summary>
    /// <param name='key'>
    /// The field name
    /// </param>
    /// <param name='value'>
    /// The value
    /// </param>
    public static void SetObject(string key, object value, bool isServerGameSave = true, SyncBehaviour syncBehaviour = SyncBehaviour.AutoSync)
    {
        try
        {
            Type type = isServerGameSave ? typeof(ServerGameSave) : typeof(LocalGameSave);
            FieldInfo field = type.GetField(key);
            // SetValue throws when the value's type does not fit the field. The catch only logs
            // it, so the field keeps its old value and no upload is attempted.
            field.SetValue(isServerGameSave ? ServerGameSave.instance : (object)LocalGameSave.instance, value);

            // Only the server save triggers an upload. Both saves reach disk later, when Save
            // runs.
            if (isServerGameSave)
            {
                // This method is static, so it goes through the instance property, which may
                // create the manager on first use.
                instance.SaveOnline(syncBehaviour);
            }
        }
        catch (Exception ex)
        {
            Debug.LogWarning(string.Format("GameSaveManager:SetObject - Cannot find key={0}, isServerGameSave={1}, error={2}",
                                           key, isServerGameSave, ex));
        }
    }
    #endregion
    #endregion

    #region Specific functions

    #region Numerical

    #region Bool

    public static bool GetBool(string key, bool defaultValue = false, bool isServerGameSave = true)
    {
        // The cast sits outside GetObject's try block. A key whose field has another type
        // therefore throws InvalidCastException to the caller instead of yielding the default, and
        // the other typed getters behave the same way.
        return (bool)GetObject(key, defaultValue, isServerGameSave);
    }

    public static void SetBool(string key, bool value, bool isServerGameSave = true, SyncBehaviour syncBehaviour = SyncBehaviour.AutoSync)
    {
        SetObject(key, value, isServerGameSave, syncBehaviour);
    }
    #endregion

    #region Int

    public static int GetInt(string key, int defaultValue = 0, bool isServerGameSave = true)
    {
        return (int)GetObject(key, defaultValue, isServerGameSave);
    }

    public static void SetInt(string key, int value, bool isServerGameSave = true, SyncBehaviour syncBehaviour = SyncBehaviour.AutoSync)
    {
        SetObject(key, value, isServerGameSave, syncBehaviour);
    }
    #endregion

    #region Long

    public static long GetLong(string key, long defaultValue = 0, bool isServerGameSave = true)
    {
        return (long)GetObject(key, defaultValue, isServerGameSave);
    }

    public static void SetLong(string key, long value, bool isServerGameSave = true, SyncBehaviour syncBehaviour = SyncBehaviour.AutoSync)
    {
        SetObject(key, value, isServerGameSave, syncBehaviour);
    }
    #endregion

    public static void IncrementInt(string key, int value = 1, bool isServerGameSave = true, SyncBehaviour syncBehaviour = SyncBehaviour.AutoSync)
    {
        // Read, then add, then write: a stored 4 with value 1 becomes 5. A missing key reads as 0,
        // and SetObject then logs the missing field and stores nothing.
        SetInt(key, GetInt(key, 0, isServerGameSave) + value, isServerGameSave, syncBehaviour);
    }
    #endregion

    #region String

    public static string GetString(string key, string defaultValue = "", bool isServerGameSave = true)
    {
        return (string)GetObject(key, defaultValue, isServerGameSave);
    }

    public static void SetString(string key, string value, bool isServerGameSave = true, SyncBehaviour syncBehaviour = SyncBehaviour.AutoSync)
    {
        SetObject(key, value, isServerGameSave, syncBehaviour);
    }
    #endregion

    #region Miscellaneours

    #region DateTime

    /// <summary>
    /// new DateTime() is DateTime.MinValue, which is used when the key is missing.
    /// </summary>
    public static DateTime GetDateTime(string key, DateTime defaultValue = new DateTime(), bool isServerGameSave = true)
    {
        return (DateTime)GetObject(key, defaultValue, isServerGameSave);
    }

    public static void SetDateTime(string key, DateTime value, bool isServerGameSave = true, SyncBehaviour syncBehaviour = SyncBehaviour.AutoSync)
    {
        SetObject(key, value, isServerGameSave, syncBehaviour);
    }
    #endregion

    #region List

    public static List<int> GetIntList(string key, int defaultValue = 0, int defaultSize = 0, bool isServerGameSave = true)
    {
        return GetList(key, defaultValue, defaultSize, isServerGameSave);
    }

    /// <summary>
    /// Passing null as GetObject's default means both a missing key and a null field produce a
    /// fresh list of defaultSize copies of defaultValue. For example, defaultSize 3 and
    /// defaultValue 0 give [0, 0, 0], and that list is not stored until a Set call. A stored list
    /// comes back as the same object the save holds, so editing it changes the save without any
    /// upload.
    /// </summary>
    public static List<T> GetList<T>(string key, T defaultValue = default(T), int defaultSize = 0, bool isServerGameSave = true)
    {
        List<T> list = (List<T>)GetObject(key, null, isServerGameSave);
        if (list == null)
        {
            list = new List<T>();
            for (int i = 0; i < defaultSize; i++)
            {
                list.Add(defaultValue);
            }
        }
        return list;
    }

    public static void SetIntList(string key, List<int> value, bool isServerGameSave = true, SyncBehaviour syncBehaviour = SyncBehaviour.AutoSync)
    {
        SetObject(key, value, isServerGameSave, syncBehaviour);
    }

    /// <summary>
    /// The list behaves like a set. A value already present changes nothing and requests no upload;
    /// otherwise the value is appended and the list is written back, so SetObject can upload it.
    /// </summary>
    public static void AddIntList(string key, int value, bool isServerGameSave = true, SyncBehaviour syncBehaviour = SyncBehaviour.AutoSync)
    {
        try
        {
            List<int> intList = GetIntList(key, 0, 0, isServerGameSave);
            if (!intList.Contains(value))
            {
                intList.Add(value);
                SetIntList(key, intList, isServerGameSave, syncBehaviour);
            }
        }
        catch (Exception ex)
        {
            Debug.LogWarning(string.Format("GameSaveManager:AddIntList - Cannot find key={0}, isServerGameSave={1}, error={2}",
                                           key, isServerGameSave, ex));
        }
    }

    /// <summary>
    /// List.Remove drops only the first match. The list is written back only when the value was
    /// present.
    /// </summary>
    public static void RemoveIntList(string key, int value, bool isServerGameSave = true, SyncBehaviour syncBehaviour = SyncBehaviour.AutoSync)
    {
        try
        {
            List<int> intList = GetIntList(key, 0, 0, isServerGameSave);
            if (intList.Contains(value))
            {
                intList.Remove(value);
                SetIntList(key, intList, isServerGameSave, syncBehaviour);
            }
        }
        catch (Exception ex)
        {
            Debug.LogWarning(string.Format("GameSaveManager:RemoveIntList - Cannot find key={0}, isServerGameSave={1}, " +
                                           "error={2}", key, isServerGameSave, ex));
        }
    }
    #endregion

    #region Dictionary

    /// <summary>
    /// Default entries use keys 1 through defaultSize, not starting at 0. For example, defaultSize
    /// 2 gives {1: defaultValue, 2: defaultValue}.
    /// </summary>
    public static Dictionary<int, int> GetIntDictionary(string key, int defaultValue = 0, int defaultSize = 0, bool isServerGameSave = true)
    {
        Dictionary<int, int> dict = (Dictionary<int, int>)GetObject(key, null, isServerGameSave);
        if (dict == null)
        {
            dict = new Dictionary<int, int>();
            for (int i = 1; i <= defaultSize; i++)
            {
                dict.Add(i, defaultValue);
            }
        }
        return dict;
    }

    public static void SetIntDictionary(string key, Dictionary<int, int> value, bool isServerGameSave = true, SyncBehaviour syncBehaviour = SyncBehaviour.AutoSync)
    {
        SetObject(key, value, isServerGameSave, syncBehaviour);
    }

    /// <summary>
    /// Inserts or overwrites dictKey and always writes back, so even an unchanged value leads to an
    /// upload request.
    /// </summary>
    public static void AddIntDictionary(string key, int dictKey, int dictValue, bool isServerGameSave = true, SyncBehaviour syncBehaviour = SyncBehaviour.AutoSync)
    {
        try
        {
            Dictionary<int, int> dict = GetIntDictionary(key, 0, 0, isServerGameSave);
            if (dict.ContainsKey(dictKey))
            {
                dict[dictKey] = dictValue;
            }
            else
            {
                dict.Add(dictKey, dictValue);
            }
            SetIntDictionary(key, dict, isServerGameSave, syncBehaviour);
        }
        catch (Exception ex)
        {
            Debug.LogWarning(string.Format("GameSaveManager:AddIntDictionary - Cannot find key={0}, isServerGameSave={1}, error={2}",
                                           key, isServerGameSave, ex));
        }
    }

    /// <summary>
    /// The dictionary is written back only when dictKey existed.
    /// </summary>
    public static void RemoveIntDictionary(string key, int dictKey, bool isServerGameSave = true, SyncBehaviour syncBehaviour = SyncBehaviour.AutoSync)
    {
        try
        {
            Dictionary<int, int> dict = GetIntDictionary(key, 0, 0, isServerGameSave);
            if (dict.ContainsKey(dictKey))
            {
                dict.Remove(dictKey);
                SetIntDictionary(key, dict, isServerGameSave, syncBehaviour);
            }
        }
        catch (Exception ex)
        {
            Debug.LogWarning(string.Format("GameSaveManager:RemoveIntDictionary - Cannot find key={0}, isServerGameSave={1}, " +
                                           "error={2}", key, isServerGameSave, ex));
        }
    }
    #endregion
    #endregion
    #endregion

    #region Save & Load

    /// <summary>
    /// Load game settings from the filesystem and into ServerGameSave.instance or LocalGameSave.instance
    /// </summary>
    public static void Load(bool isServerGameSave = true)
    {
        bool isGameSaveFileExisted = false;
        string fileName = isServerGameSave ? serverGameSaveFilePath : localGameSaveFilePath;
        isGameSaveFileExisted = File.Exists(fileName);

        if (isGameSaveFileExisted)
        {
            BinaryFormatter bf = new BinaryFormatter();
            // OpenOrCreate only opens here, because the file is known to exist. A Deserialize
            // failure is not caught in this method, and the old instance stays assigned.
            using (FileStream fs = File.Open(fileName, FileMode.OpenOrCreate))
            {
                if (isServerGameSave)
                {
                    // An existing but empty file gets a fresh instance instead of being
                    // deserialized.
                    if (fs.Length == 0)
                    {
                        ServerGameSave.instance = new ServerGameSave();
                    }
                    else
                    {
                        ServerGameSave.instance = (ServerGameSave)bf.Deserialize(fs);
                    }
                    Debug.Log("GameSaveManager:Load - ServerGameSave=" + ServerGameSave.instance);
                }
                else
                {
                    if (fs.Length == 0)
                    {
                        LocalGameSave.instance = new LocalGameSave();
                    }
                    else
                    {
                        LocalGameSave.instance = (LocalGameSave)bf.Deserialize(fs);
                    }
                    Debug.Log("GameSaveManager:Load - LocalGameSave=" + LocalGameSave.instance);
                }
            }
        }
        else
        {
            Debug.Log(string.Format("GameSaveManager:Load({0}) - Create new", isServerGameSave));
            if (isServerGameSave)
            {
                ServerGameSave.instance = new ServerGameSave();
            }
            else
            {
                LocalGameSave.instance = new LocalGameSave();
            }
        }

        // Validate runs on every path: after deserializing, after creating an instance for an
        // empty file, and after creating one because no file existed.
        if (isServerGameSave)
        {
            ServerGameSave.instance.Validate();
        }
        else
        {
            LocalGameSave.instance.Validate();
        }
    }

    /// <summary>
    /// Save current settings to the filesystem
    /// </summary>
    public static void Save()
    {
        // Reading debugMode through instance may create the manager object if none exists.
        if (instance.debugMode)
        {
            Debug.Log(string.Format("GameSaveManager:Save - server={0}, local={1}", ServerGameSave.instance, LocalGameSave.instance));
        }
        BinaryFormatter bf = new BinaryFormatter();
        // Both saves are written in full on each call, the server file first.
        using (FileStream fs = File.Open(serverGameSaveFilePath, FileMode.OpenOrCreate))
        {
            bf.Serialize(fs, ServerGameSave.instance);
        }
        using (FileStream fs = File.Open(localGameSaveFilePath, FileMode.OpenOrCreate))
        {
            bf.Serialize(fs, LocalGameSave.instance);
        }
    }
    #endregion

    #region Playe Game Services

    /// <summary>
    /// Called when authentication succeeds for playe game services
    /// Load game data from Play Game Services
    /// </summary>
    /// <param name='param'>Unused</param>
    void OnAuthenticationSucceeded(string param)
    {
        if (instance.debugMode)
        {
            Debug.Log("GameSaveManager:OnAuthenticationSucceeded()");
        }
        // The snapshot name matches the one DoSaveOnline writes, so the device reads back its own
        // cloud save.
        PlayGameServices.loadSnapshot("GameSave");
    }

    /// <summary>
    /// Called when some snapshot has been loaded with success from Play Game Services
    /// </summary>
    /// <param name='snapshot'>The loaded snapshot</param>
    void OnLoadSnapshotSucceeded(GPGSnapshot snapshot)
    {
        if (instance.debugMode)
        {
            Debug.Log("GameSaveManager:OnLoadSnapshotSucceeded()");
        }

        // The event fires only when Merge reports a change and at least one listener is
        // subscribed.
        if (ServerGameSave.instance.Merge(snapshot.snapshotData) && serverGameSaveDownloadedEvent != null)
        {
            serverGameSaveDownloadedEvent();
        }
        // The cloud copy then holds what only this device had seen, e.g. a spend just before quit.
        SaveOnline(SyncBehaviour.ForceSync);
    }

    void DoSaveOnline()
    {
        // The description carries the local time formatted as yyMMdd-HHmmss. On a conflict, the
        // most recently modified snapshot wins, as set by the policy passed here.
        PlayGameServices.saveSnapshot("GameSave", true, ServerGameSave.instance.ToBytes(),
                                      LocalizeUtils.Localize("Game save on {0}", DateTime.Now.ToString("yyMMdd-HHmmss"))
                                      , GPGSnapshotConflictPolicy.MostRecentlyModified);
    }

    void OnSaveSnapshotSucceeded()
    {
        if (debugMode)
        {
            Debug.Log("OnSaveSnapshotSucceeded");
        }
    }

    /// <summary>
    /// Failures are only logged, and no retry is scheduled from here.
    /// </summary>
    void OnSaveSnapshotFailed(string error)
    {
        if (debugMode)
        {
            Debug.Log("OnSaveSnapshotFailed: " + error);
        }
    }

    /// <summary>
    /// WaitForSeconds counts scaled time while the 30-second window uses unscaled time. With
    /// Time.timeScale at 0, a deferred upload waits until time runs again.
    /// </summary>
    IEnumerator WaitAndSaveOnlineCoroutine(int waitSeconds, SyncBehaviour syncBehaviour)
    {
        yield return new WaitForSeconds(waitSeconds);

        SaveOnline(syncBehaviour);
    }

    private void SaveOnline(SyncBehaviour syncBehaviour)
    {
        // NoSync changes the save in memory only.
        if (syncBehaviour == SyncBehaviour.NoSync)
        {
            return;
        }

        // Nothing is queued while signed out. After the next sign-in, a successful snapshot load
        // ends with a forced upload.
        if (!PlayGameServices.isSignedIn())
        {
            return;
        }

        if (debugMode)
        {
            Debug.Log(string.Format("GameSaveManager:SaveOnline - GameSave.instance={0}, bytes.Length={1}",
                                    ServerGameSave.instance, ServerGameSave.instance.ToBytes().Length));
        }

        // Any deferred upload is stopped first, so at most one is pending, and an immediate upload
        // below replaces it.
        if (waitAndSaveOnlineCoroutine != null)
        {
            instance.StopCoroutine(waitAndSaveOnlineCoroutine);
        }

        // Example: last upload at 100s, AutoSync at 112.3s gives 30 - 12.3 = 17.7, rounded up to
        // an 18-second wait. ForceSync skips this window and uploads at once.
        if (syncBehaviour == SyncBehaviour.AutoSync && (Time.unscaledTime - lastSaveOnlineTime) < 30)
        {
            Debug.Log("GameSaveManager:SaveOnline - Sync already run in last 30 seconds, wait for it a bit now");
            waitAndSaveOnlineCoroutine = instance.WaitAndSaveOnlineCoroutine(Mathf.CeilToInt(30 - (Time.unscaledTime - lastSaveOnlineTime)), syncBehaviour);
            StartCoroutine(waitAndSaveOnlineCoroutine);
        }
        else
        {
            DoSaveOnline();
            // The time is recorded when the request is sent, not when it succeeds, so a failed
            // upload still starts the 30-second window.
            lastSaveOnlineTime = Time.unscaledTime;
        }
    }

    private void PrintPluginParameters()
    {
    }
    #endregion

    #region MonoBehaviour functions

    /// <summary>
    /// Done when the application is paused
    /// </summary>
    void OnApplicationPause(bool isPaused)
    {
        // Only going into pause writes to disk; resuming does not reload anything.
        if (isPaused)
        {
            GameSaveManager.Save();
        }
    }

    /// <summary>
    /// Done when the application is quit
    /// </summary>
    void OnApplicationQuit()
    {
        GameSaveManager.Save();
    }
    #endregion
}
