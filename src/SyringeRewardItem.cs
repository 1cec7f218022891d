/// <summary>
/// A syringe given as a reward.
/// </summary>
public class SyringeRewardItem : RewardItem
{
	public Syringe syringe;

	public SyringeRewardItem(Syringe syringe, int amount) : base(RewardType.Syringe, amount)
	{
		this.syringe = syringe;
	}
}
