/*
 * Instantiates permanentsPrefab with no parent and keeps it across scene loads, but only for the
 * first PermanentsManager that awakes in a run.
 */
using UnityEngine;

public class PermanentsManager : MonoBehaviour {

  public GameObject permanentsPrefab;

  /// <summary>
  /// Static, so later scene loads skip creating a second copy.
  /// </summary>
  private static bool _isLoaded;

  private void Awake() {
    if (_isLoaded) {
      return;
    }
    _isLoaded = true;

    GameObject permanents = NGUITools.AddChild(null, permanentsPrefab);
    DontDestroyOnLoad(permanents);
  }
}
