/*
 * Button whose sprite switches to the one stored at a faction's index; _factionSprite needs an
 * entry for every FactionIndex passed.
 */
using UnityEngine;

public class DistrictSpriteButton : SpriteButton
{
	#region Attributes
	[SerializeField]
	Sprite[] _factionSprite = null;
	#endregion

	#region Methods
	public void SetFactionSprite(FactionIndex index)
	{
		_spriteRendenrer.sprite = _factionSprite[(int)index];
	}
	#endregion
}
