/// <summary>
/// A reward box that won't trigger while the regular reward box holds a drop. When it despawns, it
/// grants the bonus reward and schedules the next bonus distance.
/// </summary>
public class BonusBox : RewardBox
{
    public static BonusBox instance;

    protected override void Awake()
    {
        instance = this;
        Init();
    }

    public override void Trigger()
    {
        if (RewardBox.instance.hasDropped)
            return;

        base.Trigger();
    }

    protected override void ApplyTriggerBox()
    {
        RewardManager.SetBonusReward();
        ScoreManager.SetNextBonusDistance();
        despawnedAction = null;
    }
}
