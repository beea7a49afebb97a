using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A world sprite that takes clicks and can be tinted and selected.
/// </summary>
[RequireComponent(typeof(SpriteRenderer))]
public class SpriteButton : MonoBehaviour, IPointerClickHandler
{
    #region Attributes
    protected SpriteRenderer _spriteRendenrer;

    public event Action OnClick;

    public bool Selected { get; set; }
    #endregion

    #region Methods
    protected virtual void Awake()
    {
        _spriteRendenrer = GetComponent<SpriteRenderer>();
    }

    public Color Tint
    {
        get { return _spriteRendenrer.color; }
        set { _spriteRendenrer.color = value; }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (OnClick != null)
        {
            OnClick();
        }
    }
    #endregion
}
