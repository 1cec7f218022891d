/*
 * A tutorial step that lays out a swipe indicator and watches mouse input for a long enough drag
 * in the wanted direction. DoLogic finds the indicator's Arrow, Hand and Text children and gives
 * them configured local positions and rotations at unit scale. OnLogicUpdate follows each press
 * from its start point and sets _hasTutorialFinished once the drag is at least swipeDistance long
 * and within 35 degrees of desiredSwipeAngle. Reset destroys the indicator object.
 */
using System;
using UnityEngine;

public class TutorialSwipe : TutorialAssistant {
    public GameObject tutorialSwipeIndicatorPrefab;
    public string defaultParentTFName;
    public float desiredSwipeAngle = 45f, swipeDistance = 100f;
    [SerializeField]
    public Vector3 indicatorLocation, arrowLocation, handLocation, textLocation, indicatorRotation, arrowRotation, handRotation, textRotation;
    [HideInInspector]
    public GameObject tmpIndicatorGO;
    private Transform _arrowTF, _handTF, _textTF, _indicatorTF;
    /// <summary>
    /// Per-press state: _hasTouched marks a press whose start point is recorded, and _hasStartSwipe
    /// marks that the pointer has moved since.
    /// </summary>
    private bool _hasTouched = false, _hasStartSwipe = false, _hasTutorialFinished = false;
    private Vector3 _startSwipePos, _currentSwipePos;

    protected override void Init() {
        if (tutorialSwipeIndicatorPrefab != null) {
        }
    }

    protected override void DoLogic() {
        base.DoLogic();
        // Children are looked up only when the indicator exists; otherwise they stay null and each
        // block below is skipped.
        if (_indicatorTF != null) {
            _arrowTF = _indicatorTF.Find("Arrow");
            _handTF = _indicatorTF.Find("Hand");
            _textTF = _indicatorTF.Find("Text");
            _indicatorTF.localScale = Vector3.one;
            _indicatorTF.localPosition = indicatorLocation;
            _indicatorTF.localRotation = Quaternion.Euler(indicatorRotation);
        }
        if (_arrowTF != null) {
            _arrowTF.localScale = Vector3.one;
            _arrowTF.localPosition = arrowLocation;
            _arrowTF.localRotation = Quaternion.Euler(arrowRotation);
        }
        if (_handTF != null) {
            _handTF.localScale = Vector3.one;
            _handTF.localPosition = handLocation;
            _handTF.localRotation = Quaternion.Euler(handRotation);
        }
        if (_textTF != null) {
            _textTF.localScale = Vector3.one;
            _textTF.localPosition = textLocation;
            _textTF.localRotation = Quaternion.Euler(textRotation);
        }

    }

    protected override bool CheckEssentials() {
        if (_indicatorTF == null) {
            Debug.LogError("TutorialSwipe::CheckEssentials() >> Terminate tutorial instance due to incorrect initilazion.");
            return false;
        }
        return true;
    }

    protected override void OnLogicUpdate() {
        // A release ends the touch, so the next press is measured from its own start point.
        if (!Input.GetMouseButton(0)) { _hasTouched = false; _hasStartSwipe = false; }
        // The first frame the button is held records the start point.
        if (Input.GetMouseButton(0) && !_hasTouched) {
            _startSwipePos = Input.mousePosition;
            _currentSwipePos = Input.mousePosition;
            _hasTouched = true;
        }
        // Any change in pointer position counts, so a press held still never starts a swipe.
        if (Input.GetMouseButton(0) && _hasTouched && Input.mousePosition != _startSwipePos) {
            _hasStartSwipe = true;
            _currentSwipePos = Input.mousePosition;
        }
        if (Input.GetMouseButton(0) && _hasStartSwipe) {
            // Distance is in screen pixels from the press start; a drag from (0,0) to (100,100) is
            // about 141, which passes the default 100.
            float dist = Vector3.Distance(Input.mousePosition, _startSwipePos);
            Vector3 swipeDir = Vector3.Normalize(Input.mousePosition - _startSwipePos);
            // The angle is measured from screen right and has no sign. A drag up and right at 45
            // degrees gives 0 against the default 45 and passes, and so does a drag down and right
            // at the same slope. A drag straight up is 45 off and fails.
            float angle = Mathf.Abs(Vector3.Angle(Vector3.right, swipeDir) - desiredSwipeAngle);
            // The flag is never cleared here, so one qualifying swipe is enough.
            if (dist >= swipeDistance && angle < 35f) { _hasTutorialFinished = true; }
        }
    }

    public override void Reset() {
        if (_indicatorTF != null) { Destroy(_indicatorTF.gameObject); }
    }
}
