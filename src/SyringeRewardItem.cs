/// <summary>
/// A syringe given as a reward.
/// </summary>
public class SyringeRewardItem : RewardItem
{
	public Syringe syringe;

	public SyringeRewardItem(Syringe syringe = null, int amount = 1) : base(RewardType.Syringe, amount)
	{
		this.syringe = syringe;
	}
}
