/*
 * Pushes text, a sprite and tooltip text into optionally assigned UI components. Each setter does
 * nothing when its serialized field is unassigned, so one prefab can omit any of them.
 */
using GalneLor.Helpers;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class TextEntryUI : MonoBehaviour
{
    [SerializeField] private Text _text;
    [SerializeField] private Image _image;
    [SerializeField] private BoundTooltipTrigger _tooltip;

    public void setText(string text)
    {
        if (this._text != null)
        {
            this._text.text = text;
        }
    }
    
    public void setSprite(Sprite sprite)
    {
        if (this._image != null)
        {
            this._image.sprite = sprite;
        }
    }
    
    public void setTooltipText(string text)
    {
        if (this._tooltip != null)
        {
            this._tooltip.text = text;
        }
    }
}
