/*
 * A body-part component that carries mutation data (type, rarity, and a species that defaults to
 * Chicken) and plays its move or idle clip by name on the legacy Animation component.
 */
using UnityEngine;

public class MutationBodyPart : MonoBehaviour
{
    public MutationType mutationType;
    public Rarity rarity;
    public MutationSpecies species = MutationSpecies.Chicken;

    [SerializeField]
    private string _moveAnimName;
    [SerializeField]
    private string _idleAnimName;

    private Animation _myAnim;

    void Awake()
    {
        _myAnim = GetComponent<Animation>();
    }

    /// <summary>
    /// Fetches the Animation here as well, in case this runs before Awake. If no clip is named
    /// _moveAnimName, the call does nothing.
    /// </summary>
    public void PlayMove()
    {
        if(_myAnim == null)
        {
            _myAnim = GetComponent<Animation>();
        }
        
        if(_myAnim.GetClip(_moveAnimName) == null)
        {
            return;
        }

        _myAnim.Play(_moveAnimName);
    }

    /// <summary>
    /// Same lookup and guard as PlayMove, using _idleAnimName.
    /// </summary>
    public void PlayIdle()
    {
        if(_myAnim == null)
        {
            _myAnim = GetComponent<Animation>();
        }
        
        if(_myAnim.GetClip(_idleAnimName) == null)
        {
            return;
        }

        _myAnim.Play(_idleAnimName);
    }
}
