/// <summary>
/// Holds no fields or behavior; its only constructor does nothing.
/// </summary>
public class UnityAppController
{
	public UnityAppController()
	{
	}
}
