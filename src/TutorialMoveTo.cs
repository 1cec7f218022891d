/*
 * A tutorial step that waits for a target transform to reach a destination position. The first
 * left click starts the step and shows the destination indicator. After that, each frame compares
 * the target's local position with destinationLocalPosition and ends the step once they are within
 * ALLOWABLE_OFFSET. Reset destroys the indicator.
 */
using UnityEngine;

public class TutorialMoveTo : TutorialAssistant
{
    private const float ALLOWABLE_OFFSET = 0.15f;

    public GameObject destinationIndicatorGO;
    public string defaultParentPath, targetPath;
    [SerializeField]
    public Vector3 destinationLocalPosition, destinationLocalRotation;

    private Transform _targetTF, _destinationIndicatorTF;
    private Vector3 _playerCurrPos = Vector3.zero;

    protected override void Init()
    {
    }

    protected override bool CheckEssentials() {
        if (_targetTF == null || _destinationIndicatorTF == null) {
            Debug.LogError("TutorialMoveTo::CheckEssentials() >> Terminate tutorial instance due to incorrect initilazion.");
            return false;
        }
        return true;
    }

    protected override void DoLogic()
    {
        base.DoLogic();
        _destinationIndicatorTF.gameObject.SetActive(true);
    }

    protected override void OnLogicUpdate()
    {
        // Vector3.Distance is never negative, so Abs leaves it unchanged; a target 0.1 units away
        // passes, 0.2 does not.
        if (Mathf.Abs(Vector3.Distance(_targetTF.localPosition, destinationLocalPosition)) <= ALLOWABLE_OFFSET) {
            hasLogicUpdateDone = true;
        }
    }

    public override void Reset() {
        if (_destinationIndicatorTF != null) { Destroy(_destinationIndicatorTF.gameObject); }
    }

    protected override void Update()
    {
        // Overrides the base frame loop so that the step waits for a mouse press before starting;
        // nothing runs when CheckEssentials failed.
        if (!isEssentialsOk) { return; }

        if (Input.GetMouseButtonDown(0) && !isLogicStart) { DoLogic(); }
        if (hasLogicDone || !isLogicStart) { return; }
        OnLogicUpdate();
        // Completion is checked in the same frame as the update that met the distance.
        if (hasLogicUpdateDone) { OnLogicDone(); }
    }
}
