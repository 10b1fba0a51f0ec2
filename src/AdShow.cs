/// <summary>
/// Serializable record pairing a name with a number n, set through its constructor.
/// </summary>
[System.Serializable]
public class AdShow
{
	public string name;
	public int n;

	public AdShow(string name, int n)
	{
		this.name = name;
		this.n = n;
	}
}
