/*
 * Serializable social class row holding a name, description and sprite.
 */
using UnityEngine;

[System.Serializable]
public class SocialClassData
{
    #region Attributes
    public string   name;
    public string   description;
    public Sprite   sprite;
    #endregion
}
