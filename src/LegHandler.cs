/*
 * Attaches leg prefabs to the pet and derives its walking speed from how many legs it has. Awake
 * copies the serialized holders into a pool of free holders. Each AddNewLeg instantiates a leg,
 * parents it to a random free holder and removes that holder from the pool, so no two legs share a
 * holder. Legs that carry an Animation are kept in a list, which both plays the walk and idle
 * clips and sets the value returned by moveSpeed.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class LegHandler : MonoBehaviour 
{
    private const string WALK_ANIM = "legMovement";
    private const string IDLE_ANIM = "LegIdle";
    
    private static LegHandler _instance;
    
	public List<Transform> legHolderTFs = new List<Transform>();

    private List<Transform> _availableLegHolderTFs = new List<Transform>();
    private List<Animation> _legAnims = new List<Animation>();

    /// <summary>
    /// 0 animated legs give 0, 1 gives INITIAL_MOVE_SPEED, and 3 give INITIAL_MOVE_SPEED plus 2 ×
    /// INCREMENT_MOVE_SPEED. Legs without an Animation are not counted.
    /// </summary>
    public static float moveSpeed
    {
        get
        {
            float additionalSpeed = 0;
            int count = instance._legAnims.Count;

            if (count > 0)
            {
                additionalSpeed = Constants.INITIAL_MOVE_SPEED;
                Debug.Log("LegHandler :: Atleast 1 leg set initialspeed to " + additionalSpeed);
            }

            additionalSpeed += Mathf.Max(count - 1, 0) * Constants.INCREMENT_MOVE_SPEED;

            return additionalSpeed;
        }
    }

    void Awake()
    {
        this.Init();
    }

    private void Init()
    {
        // With no holders the pool stays empty, so AddNewLeg never creates a leg.
        if(this.legHolderTFs.Count <= 0)
        {
            Debug.Log("LegHandler :: AddLegToRandomPosition() there aren't any legHolder available!");
            return;
        }

        this._availableLegHolderTFs.AddRange(this.legHolderTFs);        
    }

    public void AddNewLeg()
    {
        // Every holder taken: no leg is made, so none is counted.
        if (this._availableLegHolderTFs.Count <= 0)
        {
            return;
        }

        GameObject newLeg = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/BodyParts/Leg"));

        this.AddLegToRandomHolder(newLeg.transform);

        Animation anim = newLeg.GetComponent<Animation>();
        if(anim != null)
        {
            this._legAnims.Add(anim);
        }
    }

    private void AddLegToRandomHolder(Transform newLeg)
    {        
        int count = _availableLegHolderTFs.Count;

        if (count <= 0)
        {
            Debug.Log("LegHandler :: AddLegToRandomPosition() there aren't any legHolder available!");
            return;
        }

        int randomHolderId = UnityEngine.Random.Range(0, count);
        Transform randomHolderTF = this._availableLegHolderTFs[randomHolderId];

        // Assigning parent keeps the world position, so the local position is zeroed afterwards to
        // put the leg on the holder's origin.
        newLeg.parent = randomHolderTF;
        newLeg.localPosition = Vector3.zero;

        // Removing the holder from the pool keeps each holder to at most one leg.
        this._availableLegHolderTFs.Remove(randomHolderTF);       
    }

    public void PlayWalkAnim()
    {
        if (this._legAnims.Count <= 0)
        {
            Debug.Log("LegHandler :: PlayWalkAnim() there aren't any Leg animaions to play!");
            return;
        }

        foreach (Animation leganim in this._legAnims)
        {
            leganim.Play(WALK_ANIM);
        }       
    }


    public void PlayIdleAnim()
    {
        if (this._legAnims.Count <= 0)
        {
            Debug.Log("LegHandler :: PlayIdleAnim() there aren't any Leg animaions to play!");
            return;
        }

        foreach (Animation leganim in this._legAnims)
        {
            leganim.Play(IDLE_ANIM);
        }
    }

    public static LegHandler instance
    {
        get
        {
            if (LegHandler._instance == null)
            {
                LegHandler._instance = FindObjectOfType<LegHandler>();
            }

            return LegHandler._instance;
        }
    }
}
