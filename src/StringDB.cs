/// <summary>
/// Table of plain string rows, loaded for the name and profession lists.
/// </summary>
public class StringDB : GameData<StringDB, StringData>
{
}
