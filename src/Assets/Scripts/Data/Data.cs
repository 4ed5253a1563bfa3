/// <summary>
/// Base record type whose Check accepts every row unless overridden.
/// </summary>
public class Data
{
	public virtual bool Check()
	{
		return true;
	}
}
