/// <summary>
/// One reward of a distance chest or the bonus box: what it is and how many.
/// </summary>
public class RewardItem
{
	public RewardType type;
	public int amount;

	public RewardItem(RewardType type, int amount)
	{
		this.type = type;
		this.amount = amount;
	}
}
