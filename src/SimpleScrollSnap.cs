/*
 * Snaps a scroll panel so one child element rests on a target marker, and shrinks or fades the
 * others by their distance from it. Awake collects the panel's children through
 * DistributeElements. Each Update measures every element's distance to the target, picks the
 * nearest, lets a pending forced index override it, reports focus changes and eases the panel
 * toward the chosen element unless the user is dragging. Buttons, SelectElement and the start
 * index request an element through forcedElementIndexToSnap, which holds until that element
 * becomes the nearest or a drag begins or ends.
 */
using System;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SimpleScrollSnap : MonoBehaviour, IBeginDragHandler, IEndDragHandler {
    /// <summary>
    /// Zero until DistributeElements has built the array.
    /// </summary>
    public int ElementsCount {
        get {
            if (elements != null) {
                return elements.Length;
            } else {
                return 0;
            }
        }
    }
    
    /// <summary>
    /// Index chosen in the most recent Update, either the nearest element or the forced one.
    /// </summary>
    public int SelectedElement {
        get {
            return elementIndexToSnap;
        }
    }
        
    #region Delegates

    /// <summary>
    /// Raised from Update with the new index whenever the chosen element changes, including the
    /// first frame after Awake.
    /// </summary>
    public event Action<int> OnElementFocused;

    #endregion

    #region Datas

    public RectTransform scrollPanel = null;

    public RectTransform snappingTarget = null;

    /// <summary>
    /// When true, DistributeElements lays children out at equal steps of elementsDistance and the
    /// panel snaps to index times that step; when false the panel snaps to SnapOffsets instead.
    /// </summary>
    public bool forceElementsDistance = false;

    /// <summary>
    /// Read by element index only when forceElementsDistance is false, so it then needs an entry
    /// for every element.
    /// </summary>
    public float[] SnapOffsets = null;

    /// <summary>
    /// Number of neighbours on each side of the chosen element that stay active; all others are
    /// deactivated.
    /// </summary>
    public int visibleElementsDistance = 2;

    [Tooltip("Button to go to the next page. (optional)")]
    public Button NextButton;

    [Tooltip("Button to go to the previous page. (optional)")]
    public Button PrevButton;
	
	public int elementsDistance = 0;

    public Scrollbar.Direction direction;

    /// <summary>
    /// Used as the Lerp factor times Time.deltaTime: at 60 frames per second and 15, each frame
    /// closes 0.25 of the remaining gap; Lerp clamps the factor at 1.
    /// </summary>
    public float autoSnappintLerpSpeed = 15f;

    public bool useDeselectedScale = false;

    public float maxScalingDistance;

    public float minScalingDistance = 0f;

    public float deselectedScale;

    public bool useDeselectedAlpha = false;

    public float maxDeselectedAlphaDistance;

    public float minDeselectedAlphaDistance = 0f;

    public float deselectedAlpha;

    public int startSelectedElementIndex = 0;

    #endregion

    #region Working Datas

    private RectTransform[] elements;

    private float[] distances;

    private bool dragging;
    private int elementIndexToSnap;
    
    /// <summary>
    /// Index requested by the buttons, SelectElement or the start index; -1 means none is pending.
    /// </summary>
    private int forcedElementIndexToSnap;

    /// <summary>
    /// Last index reported through OnElementFocused; Awake sets -1 so the first Update always
    /// reports.
    /// </summary>
    private int currentFocusedElementIndex;

    #endregion

    #region Unity 
 
    void Awake() {
		DistributeElements();

        // Optional
        if (NextButton)
            NextButton.onClick.AddListener(() => { NextElement(); });
        // Optional
        if (PrevButton)
            PrevButton.onClick.AddListener(() => { PreviousElement(); });

        currentFocusedElementIndex = -1;
    }

    /// <summary>
    /// The choice is recomputed from scratch every frame, so an index written by NextElement or
    /// PreviousElement survives only through forcedElementIndexToSnap.
    /// </summary>
    void Update() {
        float minDistance = float.MaxValue;
        elementIndexToSnap = 0;

        for (int i = 0; i < elements.Length; i++) {
            switch (this.direction) {
                case Scrollbar.Direction.LeftToRight:
                    // Distances use world positions on the scroll axis only; both horizontal
                    // directions share the same measure, as do both vertical ones.
                    distances[i] = Mathf.Abs(snappingTarget.transform.position.x - elements[i].transform.position.x);
                    break;
                case Scrollbar.Direction.RightToLeft:
                    distances[i] = Mathf.Abs(snappingTarget.transform.position.x - elements[i].transform.position.x);
                    break;
                case Scrollbar.Direction.BottomToTop:
                    distances[i] = Mathf.Abs(snappingTarget.transform.position.y - elements[i].transform.position.y);
                    break;
                case Scrollbar.Direction.TopToBottom:
                    distances[i] = Mathf.Abs(snappingTarget.transform.position.y - elements[i].transform.position.y);
                    break;
            }

            // Find whichever item is closest to the snapping target & record its index
            if (distances[i] < minDistance) {
                minDistance = distances[i];
                elementIndexToSnap = i;
            }

            // Scale
            if (this.useDeselectedScale) {
                // Beyond maxScalingDistance an element gets deselectedScale, below
                // minScalingDistance full size, and in between a linear blend: with min 50, max
                // 150, deselectedScale 0.5 and distance 100, t is 0.5 and the scale 0.75.
                if (this.distances[i] > this.maxScalingDistance) {
                    this.elements[i].transform.localScale = new Vector3(this.deselectedScale, this.deselectedScale, 1f);
                } else {
                    if (this.distances[i] < this.minScalingDistance) {
                        this.elements[i].transform.localScale = Vector3.one;
                    } else {
                        //interpolate beetween 1 and deselectedScale
                        float scale = Mathf.Lerp(1, this.deselectedScale, (this.distances[i] - this.minScalingDistance) / (this.maxScalingDistance - this.minScalingDistance));
                        this.elements[i].transform.localScale = new Vector3(scale, scale, 1f);
                    }
                }
            }

            // Alpha
            if (this.useDeselectedAlpha) {
                var elementCanvasGroup = elements[i].GetComponent<CanvasGroup>();
                // Add canvas Group
                if (elementCanvasGroup == null) {
                    // A CanvasGroup is added the first time one is missing, so later frames reuse
                    // it.
                    elementCanvasGroup = elements[i].gameObject.AddComponent<CanvasGroup>();
                }

                // Same three-band rule as the scale, applied to the group's alpha using the alpha
                // distance limits.
                if (this.distances[i] > this.maxDeselectedAlphaDistance) {
                    elementCanvasGroup.alpha = this.deselectedAlpha;
                } else {
                    if (this.distances[i] < this.minDeselectedAlphaDistance) {
                        elementCanvasGroup.alpha = 1f;
                    } else {
                        //interpolate beetween 1 and deselectedAlpha
                        float alpha = Mathf.Lerp(1, this.deselectedAlpha, (this.distances[i] - this.minDeselectedAlphaDistance) / (this.maxDeselectedAlphaDistance - this.minDeselectedAlphaDistance));
                        elementCanvasGroup.alpha = alpha;
                    }
                }
            }
        }

        // Forced
        if (forcedElementIndexToSnap >= 0) {
            // The forced index replaces the nearest one while the panel travels toward it, and is
            // cleared once that element is at least as near as every other.
            elementIndexToSnap = forcedElementIndexToSnap;

            if (distances[elementIndexToSnap] <= minDistance) {
                forcedElementIndexToSnap = -1;
            }
        }

        // Notifica foco
        if (currentFocusedElementIndex != elementIndexToSnap) {
            currentFocusedElementIndex = elementIndexToSnap;

            if (OnElementFocused != null) {
                OnElementFocused(currentFocusedElementIndex);
            }
        }

        // Update buttons
        if (NextButton) {
            // Next stays usable until the last element is chosen, and Prev until the first.
            NextButton.interactable = (elementIndexToSnap < distances.Length - 1);
        }
        if (PrevButton) {
            PrevButton.interactable = (elementIndexToSnap > 0);
        }

        // While dragging, the user moves the panel, so only the selection, visuals and buttons
        // update.
        if (!dragging) {
            // The target is the negative of the element's offset: with elementsDistance 300 and
            // index 2 the panel eases toward -600.
            if (forceElementsDistance) {
                // Snap to current item
                LerpToPosition(elementIndexToSnap * -elementsDistance);
            } else {
                // Use old version with SnapOffsets
                LerpToPosition(-SnapOffsets[elementIndexToSnap]);
            }
        }

        // Update elements (only selected and neighbours)
        UpdateVisibleElementsByDistance();
    }

    /// <summary>
    /// Keeps the chosen element and up to visibleElementsDistance neighbours on each side active:
    /// with index 1 and distance 2, the lower bound of -1 is clamped to 0 and elements 0 to 3 stay
    /// on.
    /// </summary>
    private void UpdateVisibleElementsByDistance() {
        // Reset elements
        int minVisibleElementIndex = elementIndexToSnap - visibleElementsDistance;
        minVisibleElementIndex = minVisibleElementIndex < 0 ? 0 : minVisibleElementIndex;

        for (int i = 0; i < elements.Length; i++) {
            GameObject element = elements[i].gameObject;
            element.SetActive(i >= minVisibleElementIndex && i <= elementIndexToSnap + visibleElementsDistance);
        }
    }

    #endregion

    /// <summary>
    /// Move to next element if have, otherwise stay on current element
    /// </summary>
    public void NextElement() {
        // Advances the current choice and pins it as forced, so later Updates keep it until the
        // panel arrives there.
        if (HasNextElement()) {
            forcedElementIndexToSnap = ++elementIndexToSnap;
        }
    }
    
    /// <summary>
    /// Move to previous element if have, otherwise stay on current element
    /// </summary>
    public void PreviousElement() {
        // Same as NextElement, one index down.
        if (HasPreviousElement()) {
            forcedElementIndexToSnap = --elementIndexToSnap;
        }
    }

    public bool HasNextElement() {
        return elementIndexToSnap < distances.Length - 1;
    }

    public bool HasPreviousElement() {
        return elementIndexToSnap > 0;
    }

    /// <summary>
    /// Lerps from current scroll position to desired position
    /// </summary>
    /// <param name="position">Position to be centered on target</param>
    private void LerpToPosition(float position) {
        // Only the coordinate on the scroll axis changes; the reversed directions negate the
        // target so the panel moves the other way.
        float newX = scrollPanel.anchoredPosition.x;
        float newY = scrollPanel.anchoredPosition.y;
        
        switch (this.direction) {
            case Scrollbar.Direction.LeftToRight:
                newX = Mathf.Lerp(scrollPanel.anchoredPosition.x, position, Time.deltaTime * autoSnappintLerpSpeed);
                break;
            case Scrollbar.Direction.RightToLeft:
                newX = Mathf.Lerp(scrollPanel.anchoredPosition.x, -position, Time.deltaTime * autoSnappintLerpSpeed);
                break;
            case Scrollbar.Direction.BottomToTop:
                newY = Mathf.Lerp(scrollPanel.anchoredPosition.y, position, Time.deltaTime * autoSnappintLerpSpeed);
                break;
            case Scrollbar.Direction.TopToBottom:
                newY = Mathf.Lerp(scrollPanel.anchoredPosition.y, -position, Time.deltaTime * autoSnappintLerpSpeed);
                break;
        }

        scrollPanel.anchoredPosition = new Vector2(newX, newY);
    }

    /// <summary>
    /// Distributes elements depending on space between
    /// </summary>
    public void DistributeElements() {
        // Rebuilds the element array from the panel's current children, so calling this again
        // after children change keeps Update's loops in step; each child is read as a
        // RectTransform.
        elements = new RectTransform[scrollPanel.childCount];

        for (int i = 0; i < elements.Length; i++) {
            elements[i] = scrollPanel.GetChild(i).GetComponent<RectTransform>();

            // Places child i at i times elementsDistance from the snapping target on the scroll
            // axis, subtracting for the reversed directions: with 300, the third child of a
            // LeftToRight panel sits at the target's x plus 600.
            if (forceElementsDistance) {
                switch (this.direction) {
                    case Scrollbar.Direction.LeftToRight:
                        elements[i].anchoredPosition = new Vector2(snappingTarget.anchoredPosition.x + i * elementsDistance, snappingTarget.anchoredPosition.y);
                        break;
                    case Scrollbar.Direction.RightToLeft:
                        elements[i].anchoredPosition = new Vector2(snappingTarget.anchoredPosition.x - i * elementsDistance, snappingTarget.anchoredPosition.y);
                        break;
                    case Scrollbar.Direction.BottomToTop:
                        elements[i].anchoredPosition = new Vector2(snappingTarget.anchoredPosition.x, snappingTarget.anchoredPosition.y + i * elementsDistance);
                        break;
                    case Scrollbar.Direction.TopToBottom:
                        elements[i].anchoredPosition = new Vector2(snappingTarget.anchoredPosition.x, snappingTarget.anchoredPosition.y - i * elementsDistance);
                        break;
                }
            }
        }

        // Distances are sized to match the elements; the start index then goes through the forced
        // path, so the first Update snaps there.
        distances = new float[elements.Length];

        // Set selected element
        forcedElementIndexToSnap = startSelectedElementIndex;
    }

    #region Drags

    /// <summary>
    /// Starting or ending a drag drops any pending forced index, so after release the panel snaps
    /// to whichever element is then nearest.
    /// </summary>
    public void OnBeginDrag(PointerEventData eventData) {
        dragging = true;
        forcedElementIndexToSnap = -1;
    }

    public void OnEndDrag(PointerEventData eventData) {
        dragging = false;
        forcedElementIndexToSnap = -1;
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Out-of-range indices are ignored and leave any pending request unchanged.
    /// </summary>
    public void SelectElement(int elementIndex) {
        if (elementIndex >= 0 && elementIndex < elements.Length) {
            forcedElementIndexToSnap = elementIndex;
        }
    }

    #endregion
}
