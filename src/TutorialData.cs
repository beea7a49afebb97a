/*
 * Serializable tutorial entry keyed by event name, with a title and multi-line body text.
 */
using UnityEngine;

[System.Serializable]
public class TutorialData
{
    #region Attributes
    public string   eventName;
    public string   title;
    [TextArea(3, 10)]   
    public string   body;
    #endregion
}
