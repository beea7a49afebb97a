/*
 * Serializable character row holding a name, portrait sprite and description.
 */
using UnityEngine;

[System.Serializable]
public class CharacterData
{
	#region Attributes
	public string	name;
	public Sprite	portrait;
	public string	description;
	#endregion
}
