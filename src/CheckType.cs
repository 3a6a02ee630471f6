namespace Rags
{
	/// <summary>
	/// How a Check joins the result of the checks before it in its Condition.
	/// </summary>
	public enum CheckType
	{
		And,
		Or
	}
}
