/*
 * Makes the GameObject hosting this component reachable through a static field.
 */
using UnityEngine;

public class AbstractionManager : MonoBehaviour {
    public static GameObject go;

    void Awake () {
        go = gameObject;
    }
}
