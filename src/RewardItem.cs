/// <summary>
/// One reward of a distance chest or the bonus box: what it is and how many.
/// </summary>
public class RewardItem
{
	public RewardType type;
	public int amount;

	public RewardItem(RewardType type = RewardType.None, int amount = 0)
	{
		this.type = type;
		this.amount = amount;
	}
}
