/// <summary>
/// A serializable class with no fields, methods or behavior.
/// </summary>
[System.Serializable]
public class InstallItem
{
}
