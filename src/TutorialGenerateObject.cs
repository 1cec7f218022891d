/*
 * A tutorial step tied to one object transform that completes either at once or after a delay.
 * DoLogic ends the step immediately when duration is zero; otherwise a coroutine waits duration
 * seconds and then calls OnLogicDone. CheckEssentials rejects the step when no transform is held,
 * and Reset destroys the object only when doDestroyAtEnd is set.
 */
using UnityEngine;
using System.Collections;

public class TutorialGenerateObject : TutorialAssistant {
    public string objPath;
    public GameObject objPrefab;
    public string defaultParentPath;
    public bool doDestroyAtEnd = true;
    public float duration;
    [SerializeField]
    public Vector3 objLocalLocation, objLocalRotation;
    private Transform _objTransform;

    protected override void Init() {
        GameObject objGO = null;
        if (objGO != null) {
            _objTransform = objGO.transform;
            _objTransform.localPosition = objLocalLocation;
            _objTransform.localRotation = Quaternion.Euler(objLocalRotation);
        }
    }

    protected override void DoLogic() {
        base.DoLogic();
        // Exact comparison: any nonzero duration, such as 0.5, goes through the coroutine and
        // finishes 0.5 seconds later.
        if (duration == 0) { OnLogicDone(); }
        else { StartCoroutine(DoLogicDoneCoroutine()); }
    }

    protected override bool CheckEssentials() {
        // Without a transform the step is terminated and an error is logged.
        if (_objTransform == null) {
            Debug.LogError("TutorialGenerateObject:CheckEssentials - Terminate tutorial instance due to incorrect initilazion.");
            return false;
        }
        return true;
    }

    private IEnumerator DoLogicDoneCoroutine() {
        // WaitForSeconds counts scaled time, so a time scale of zero holds the step open.
        yield return new WaitForSeconds(duration);
        OnLogicDone();
    }

    public override void Reset() {
        // Nothing to clean up when no transform is held; with doDestroyAtEnd false the object is
        // left in the scene.
        if (_objTransform == null) { return; }
        if (doDestroyAtEnd) { Destroy(_objTransform.gameObject); }
    }
}
