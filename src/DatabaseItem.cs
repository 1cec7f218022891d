/// <summary>
/// One row of a database. Each kind of row reads its own columns in FeedData and answers false
/// when the row can't be read, so the database leaves it out.
/// </summary>
public class DatabaseItem
{
	public virtual bool FeedData(string[] data)
	{
		return false;
	}
}
