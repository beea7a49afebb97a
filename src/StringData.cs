/// <summary>
/// Serializable row that wraps a single string value.
/// </summary>
[System.Serializable]
public class StringData
{
    public string	stringValue;
}
