/// <summary>
/// Empty serializable type, so each parsed entry becomes an object carrying no data.
/// </summary>
[System.Serializable]
public class SmartMoreApp
{
}
