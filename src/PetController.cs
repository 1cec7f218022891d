/*
 * Lets the player drag the pet when _draggable is set. OnTouch records the touch point and marks
 * the pet draggable. Each OnDrag moves the transform by the change since the previous touch point,
 * keeps z at 0 and adds up path length. Every unit of path runs OnDragComplete, which ends the
 * draggable state and reports boredom unless the game has ended. PetMouthController forwards its
 * input here through the cached instance.
 */
using UnityEngine;

public class PetController : InteractableObject
{
    [SerializeField]
    private bool _draggable;

    private float _dragDist;
    private Vector3 _touchStartPos = Vector3.zero;
    private Vector3 _deltaPos = Vector3.zero;

    private static PetController _instance;
    /// <summary>
    /// Finds the scene's PetController on first use and caches it; while none is found it searches
    /// again on every call.
    /// </summary>
    public static PetController instance
    {
        get
        {
            if(_instance == null)
            {
                _instance = FindObjectOfType<PetController>();
            }

            return _instance;
        }
    }

    public override void OnTouch(Vector3 touchPos)
    {
        if(!_draggable)
        {
            return;
        }

        _touchStartPos = touchPos;

        MyPet.ai.ToggleDraggable(true);
    }

    public override void OnDrag(Vector3 touchPos)
    {
        if(!_draggable)
        {
            return;
        }
        
        // The delta is taken from the last point seen, not the first touch, because _touchStartPos
        // moves to touchPos at the end of each call.
        _deltaPos = touchPos - _touchStartPos;

        // Total path length dragged, not the distance from the start.
        _dragDist += _deltaPos.magnitude;

        // Each unit dragged calls OnDragComplete once, and counts again from zero.
        if(_dragDist > 1f)
        {
            // For example, moves of 0.4, 0.4 and 0.3 total 1.1, so the third call resets the count
            // to 0 and completes.
            _dragDist = 0f;
            OnDragComplete();
        }

        Vector3 pos = myTF.position + _deltaPos;
        pos.z = 0f;
        myTF.position = pos;

        _touchStartPos = touchPos;
    }

    public override void OnDragComplete()
    {
        // After the game ends this does nothing, so the pet stays draggable and no boredom check
        // runs.
        if(GameManager.gameEnd)
        {
            return;
        }

        MyPet.ai.ToggleDraggable(false);

        BoredomSystem.instance.BoredomCheck(1);
    }
}
