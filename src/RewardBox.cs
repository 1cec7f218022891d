using UnityEngine;

/// <summary>
/// Handles the container/chest for the reward.
/// </summary>
public class RewardBox : InteractableBox
{
    public static RewardBox instance;

    protected Transform myTF;
    protected Animation myAnim;

    /// <summary>
    /// Is it reward present in the chest
    /// </summary>
    public bool hasDropped
    {
        get;
        private set;
    }

    /// <summary>
    /// Converts the relative distance of the chest to the position of the pet. Used for sorting purposes.
    /// </summary>
    public float distanceToPet
    {
        get
        {
            // Hidden chests sort last. Shown ones give how far ahead of the pet they are, negative
            // once passed.
            if (!hasDropped)
                return Mathf.Infinity;

            return myTF.position.x - MyPet.distance;
        }
    }

    protected override void Awake()
    {
        instance = this;
        Init();
    }
    protected override void Init()
    {
        myTF = transform;
        myAnim = GetComponent<Animation>();
        base.Init();
    }

    void Update()
    {
        Vector3 pos = myTF.position;
        // Eases toward the pet's altitude. At 60 fps each frame closes about a third of the gap
        // (20/60).
        pos.y = Mathf.Lerp(pos.y, MyPet.altitude, Time.deltaTime * 20);
        myTF.position = pos;

        // Fires one unit before the pet reaches the chest.
        if (MyPet.distance >= pos.x - 1)
            Trigger();
    }

    public void UpdateOffset(Vector3 newOffset)
    {
        spawnOffset = newOffset;
    }

    public override void Toggle(bool isShown = true)
    {
        if (isShown)
            myTF.position = spawnOffset + Vector3.right * MyPet.distance;

        hasDropped = isShown;
        base.Toggle(isShown);
    }

    public override void Trigger()
    {
        if (myAnim != null && myAnim.isPlaying)
            return;

        if (myAnim != null)
            myAnim.Play();

        // Set just before hiding, so Toggle(false) runs the reward once; ApplyTriggerBox clears it
        // again.
        despawnedAction = ApplyTriggerBox;
        Toggle(false);
    }

    protected virtual void ApplyTriggerBox()
    {
        RewardManager.RefreshRewards();
        ScoreManager.SetNextRewardDistance();
        despawnedAction = null;
    }
}
