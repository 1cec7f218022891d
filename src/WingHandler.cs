/*
 * Attaches wing prefabs to the pet and derives its flying speed from how many wings it has. Awake
 * copies the serialized holders into a pool of free holders. Each AddNewWing instantiates a wing,
 * parents it to a random free holder and removes that holder from the pool, so no two wings share
 * a holder. Wings that carry an Animation are kept in a list, which both plays the fly and idle
 * clips and sets the value returned by moveSpeed.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class WingHandler : MonoBehaviour 
{
    private const string FLY_ANIM = "WingFly";
    private const string IDLE_ANIM = "WingIdle";

    private static WingHandler _instance;
    
	public List<Transform> wingHolderTFs = new List<Transform>();

    private List<Transform> _availableWingHolderTFs = new List<Transform>();
    private List<Animation> _wingAnims = new List<Animation>();

    /// <summary>
    /// 0 animated wings give 0, 1 gives INITIAL_FLYING_SPEED, and 3 give INITIAL_FLYING_SPEED plus
    /// 2 × INCREMENT_FLYING_SPEED. Wings without an Animation are not counted.
    /// </summary>
    public static float moveSpeed
    {
        get
        {
            float additionalSpeed = 0;
            int count = instance._wingAnims.Count;

            if (count > 0)
            {
                additionalSpeed = Constants.INITIAL_FLYING_SPEED;
            }

            additionalSpeed += Mathf.Max(count - 1, 0) * Constants.INCREMENT_FLYING_SPEED;

            return additionalSpeed;
        }
    }

    void Awake()
    {
        this.Init();
    }

    private void Init()
    {
        // With no holders the pool stays empty, so AddNewWing never creates a wing.
        if(this.wingHolderTFs.Count <= 0)
        {
            Debug.Log("LegHandler :: Init() there aren't any rightWingHolder available!");
            return;
        }

        this._availableWingHolderTFs.AddRange(this.wingHolderTFs);        
    }

    public void AddNewWing()
    {
        // Every holder taken: no wing is made, so none is counted.
        if (this._availableWingHolderTFs.Count <= 0)
        {
            return;
        }

        GameObject newWing = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/BodyParts/Wing"));

        this.AddWingToRandomHolder(newWing.transform);

        Animation anim = newWing.GetComponent<Animation>();
        if (anim != null)
        {
            this._wingAnims.Add(anim);
        }
    }

    private void AddWingToRandomHolder(Transform newWing)
    {        
        int count = _availableWingHolderTFs.Count;

        if (count <= 0)
        {
            Debug.Log("LegHandler :: AddWingToRandomHolder() there aren't any wingHolder available!");
            return;
        }

        int randomHolderId = UnityEngine.Random.Range(0, count);
        Transform randomHolderTF = this._availableWingHolderTFs[randomHolderId];

        // Wings on holders whose name contains "LWing" are turned 180° about Y before parenting.
        // Assigning parent keeps that world rotation, so left wings face the other way.
        if(randomHolderTF.name.Contains("LWing"))
        {
            newWing.eulerAngles = new Vector3(0, 180, 0);
        }

        newWing.parent = randomHolderTF;
        // Assigning parent keeps the world position, so the local position is zeroed to put the
        // wing on the holder's origin.
        newWing.localPosition = Vector3.zero;

        // Removing the holder from the pool keeps each holder to at most one wing.
        this._availableWingHolderTFs.Remove(randomHolderTF);       
    }

    public void PlayFlyAnim()
    {
        if (this._wingAnims.Count <= 0)
        {
            Debug.Log("WingHandler :: PlayFlyAnim() there aren't any Wing animaions to play!");
            return;
        }

        foreach (Animation wingAnim in this._wingAnims)
        {
            wingAnim.Play(FLY_ANIM);
        }
    }


    public void PlayIdleAnim()
    {
        if (this._wingAnims.Count <= 0)
        {
            Debug.Log("WingHandler :: PlayIdleAnim() there aren't any Wing animaions to play!");
            return;
        }

        foreach (Animation wingAnim in this._wingAnims)
        {
            wingAnim.Play(IDLE_ANIM);
        }
    }

    public static WingHandler instance
    {
        get
        {
            if (WingHandler._instance == null)
            {
                WingHandler._instance = FindObjectOfType<WingHandler>();
            }

            return WingHandler._instance;
        }
    }


}
