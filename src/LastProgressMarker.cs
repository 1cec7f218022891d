/*
 * Places a marker at the furthest distance reached, labelled with that distance, and triggers it
 * each frame once the pet's distance reaches its x position. The static _instance lets DoToggle
 * reach the most recently awakened marker.
 */
using UnityEngine;

public class LastProgressMarker : InteractableBox {
    private static LastProgressMarker _instance;

    public TextMesh distanceLabel;

    private Transform _myTF;

    protected override void Awake() {
        _instance = this;
        _myTF = transform;

        base.Awake();
    }

    void Update() {
        // Stays true after the pet passes the marker, so Trigger is called on every later frame.
        if (MyPet.distance >= _myTF.position.x) {
            Trigger();
        }
    }

    public static void DoToggle(bool isShown = true) {
        if (_instance != null) {
            _instance.Toggle(isShown);
        }
    }

    public override void Toggle(bool isShown = true) {
        base.Toggle(isShown);

        if (isShown) {
            // Toggle can run before Awake, so the transform is cached here too.
            if (_myTF == null) {
                _myTF = transform;
            }

            // x is spawnOffset plus the furthest distance, which keeps the marker on that
            // distance.
            _myTF.position = spawnOffset + Vector3.right * (float) ScoreManager.furthestDistanceTravelled;
            // "0.##" keeps at most two decimals, e.g. 123.456 shows as "123.46m" and 50 as "50m".
            distanceLabel.text = string.Format("{0}m", ScoreManager.furthestDistanceTravelled.ToString("0.##"));

            MeshRenderer mr = distanceLabel.GetComponent<MeshRenderer>();
            if (mr != null) {
                // Order 11 draws the label over renderers with a lower order on its sorting layer.
                mr.sortingOrder = 11;
            }
        }
    }
}
