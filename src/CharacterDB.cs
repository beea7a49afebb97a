/// <summary>
/// Table of character rows with no behaviour beyond its GameData base.
/// </summary>
public class CharacterDB : GameData<CharacterDB, CharacterData>
{
}
