/*
 * Serializable faction row holding a name, description and sprite.
 */
using UnityEngine;
using GalneLor;

[System.Serializable]
public class FactionData
{
    #region Attributes
    public string   name;
    public string   description;
    public Sprite   sprite;
    #endregion
}
