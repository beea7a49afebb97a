/*
 * One row of the warrant list. It holds an action and turns its toggle's changes into select and
 * deselect events, and raises a delete event from a delete button that is visible only while the
 * toggle is on.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

using GalneLor.Patterns;

public class WarrantListEntryUI : MonoBehaviour
{
    [SerializeField]
    private Toggle _toggle;
    [SerializeField]
    private Button _deleteButton;

    public event System.Action<WarrantListEntryUI> OnSelect;
    public event System.Action<WarrantListEntryUI> OnDeselect;
    public event System.Action<WarrantListEntryUI> OnDelete;

    private ActionState _currentAction;

    private void Awake()
    {
        _deleteButton.onClick.AddListener(InvokeDeleteEvent);
        _toggle.onValueChanged.AddListener(OnToggleValueChanged);
    }

    /// <summary>
    /// Toggle raises this only on a real change. That change can come from the user, SetAction,
    /// ForceSelection, ForceDeselection or the toggle group turning this entry off.
    /// </summary>
    private void OnToggleValueChanged(bool isOn)
    {
        _deleteButton.gameObject.SetActive(isOn);
        if (isOn && OnSelect != null) { OnSelect(this); }
        else if (!isOn && OnDeselect != null) { OnDeselect(this); }
    }
    private void InvokeDeleteEvent() {
        if (OnDelete != null) { OnDelete(this); }
    }

    /// <summary>
    /// Entries that share a group turn the others off when one is turned on, which raises
    /// OnDeselect for those others.
    /// </summary>
    public void SetToggleGroup(ToggleGroup group) {
        _toggle.group = group;
    }

    public void SetAction(ActionState action) {
        // Assigning an action resets the toggle, so a reused entry does not start selected; this
        // raises OnDeselect for the entry's previous action if it was on.
        _toggle.isOn = false;
        _currentAction = action;
    }
    public ActionState GetAction() { return _currentAction; }
    public void ForceSelection() {
        _toggle.isOn = true;
    }
    public void ForceDeselection() {
        _toggle.isOn = false;
    }
}
