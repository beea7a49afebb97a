/*
 * Shows one action (a warrant) for editing: the dropdowns pick its suspect and district, the
 * buttons sign and seal it, and Send asks the warrant list to deselect it. SetInfo stores the
 * action and rebuilds both dropdowns together with maps from dropdown row to global index. It then
 * selects the action's current values. The dropdown handlers turn a chosen row back into an index
 * through those maps and write it into the held action. Sealing also plays a short shake on this
 * object's position.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using GalneLor.Patterns;

public class WarrantInfoUI : ShowHideUI {
    [SerializeField]
    private Button _sealButton;
    [SerializeField]
    private Button _signButton;
    [SerializeField]
    private Button _sendButton;

    [SerializeField]
    private GameObject _seal;
    [SerializeField]
    private GameObject _sign;

    [SerializeField]
    private Text _kommissarName;
    [SerializeField]
    private Text _officerName;
    [SerializeField]
    private Text _courtText;

    [SerializeField]
    private Dropdown _districtDropdown;
    [SerializeField]
    private Dropdown _suspectsDropdown;
    [SerializeField]
    private SuspectPortraitUI _suspectPortrait;

    /// <summary>
    /// Set by SetInfo, and every handler below writes into it, so they assume SetInfo has already
    /// run.
    /// </summary>
    private ActionState _currentAction;
    // idx of suspect in dropdown, to the idx in global context
    private List<int> _dropdownSuspectIndex;
    // idx of district in dropdown, to its district
    private List<DistrictIndex> _dropdownDistrictIndex;

    /// <summary>
    /// Each listener is added only when its reference is assigned, but SetSignStatus and
    /// SetSealStatus use the sign and seal buttons, _seal, _sign and _kommissarName without checks,
    /// so those must be set.
    /// </summary>
    protected override void Awake() {
        base.Awake();

        if (_districtDropdown != null)
        {
            _districtDropdown.onValueChanged.AddListener(OnDistrictSelected);
        }
        if (_suspectsDropdown != null)
        {
            _suspectsDropdown.onValueChanged.AddListener(OnSuspectSelected);
        }
        if (_suspectPortrait) { _suspectPortrait.OnSuspectPortraitClick += OnSuspectPortraitClick; }

        if (_sealButton) { _sealButton.onClick.AddListener(OnSealClick); }
        if (_signButton) { _signButton.onClick.AddListener(OnSignClick); }
        if (_sendButton) { _sendButton.onClick.AddListener(OnSendClick); }
    }

    /// <summary>
    /// Builds the row names and _dropdownDistrictIndex in step, so row i names the district stored
    /// at _dropdownDistrictIndex[i]. When isAdvanced, only the districts GameManager reports as
    /// available for the player's advanced actions are listed, in the order it gives them.
    /// Otherwise every DistrictDB row is listed with its row number as the index, so rows 0..n-1
    /// map to districts 0..n-1.
    /// </summary>
    private void RefreshDistrictsList(bool isAdvanced)
    {
        if (_districtDropdown != null)
        {
            int districtCount = GameData<DistrictDB, DistrictData>.Load("DistrictDB").GetDataRowsCount();
            List<string> districts = new List<string>(districtCount);
            _dropdownDistrictIndex = new List<DistrictIndex>(districtCount);

            if (isAdvanced)
            {
                foreach (DistrictIndex districtIdx in GameManager.Instance.GetAvailableDistrictForAdvancedFactionActions(FactionIndex.Player))
                {
                    districts.Add(GameData<DistrictDB, DistrictData>.Load("DistrictDB").GetRowData(districtIdx).name);
                    _dropdownDistrictIndex.Add(districtIdx);
                }
            } 
            else
            {
                for (int i = 0; i < districtCount; ++i)
                {
                    districts.Add(GameData<DistrictDB, DistrictData>.Load("DistrictDB").GetRowData(i).name);
                    _dropdownDistrictIndex.Add((DistrictIndex)i);
                }
            }


            PopulateDropdown(_districtDropdown, districts.ToArray());
        }
    }

    /// <summary>
    /// Lists a suspect only if its status is at least Unknown and its name clue is known, and
    /// records that suspect's global index. Example: of suspects 0, 1 and 2, if only 0 and 2
    /// qualify, the map is [0, 2], so dropdown row 1 stands for suspect 2.
    /// </summary>
    private void RefreshSuspectsList()
    {
        if (_suspectsDropdown != null)
        {
            _dropdownSuspectIndex = new List<int>();
            int suspectsCount = GameManager.Instance.GetTotalSuspects();
            List<String> suspects = new List<string>(suspectsCount);
            for (int i = 0; i < suspectsCount; ++i)
            {
                SuspectState suspect = GameManager.Instance.GetSuspect(i);

                if (suspect.status >= SuspectGameStatus.Unknown  && suspect.IsKnown(SuspectCluesKnownType.Name))
                {
                    suspects.Add(suspect.GetFullName());
                    _dropdownSuspectIndex.Add(i);
                }
            }

            PopulateDropdown(_suspectsDropdown, suspects.ToArray());
        }
    }

    public void SetInfo(ActionState action) {
        _currentAction = action;

        // Editing is locked only once the action is both signed and sealed; an action that is
        // signed but not sealed can still change.
        bool isEditable = !(action.isSigned && action.isSealed);

        if (_suspectsDropdown != null)
        {
            if (_suspectPortrait != null) { _suspectPortrait.SetSuspect(GameManager.Instance.GetSuspect(_currentAction.suspect)); }

            RefreshSuspectsList();
            // Setting value can raise OnSuspectSelected, which writes that row's suspect into
            // _currentAction, so the action has to be stored first. If the action's suspect is not
            // listed, FindIndex gives -1 and the dropdown clamps to row 0, and the action can take
            // that row's suspect.
            _suspectsDropdown.value = _dropdownSuspectIndex.FindIndex(item => item == action.suspect);
            // The dropdown is also locked when no suspect qualifies for the list.
            _suspectsDropdown.interactable = isEditable && _suspectsDropdown.options.Count > 0;
        }
        if (_districtDropdown != null) {
            // IncrementInfluence actions may target any district; every other action type gets the
            // advanced list.
            RefreshDistrictsList(action.action != ActionType.IncrementInfluence);
            // The action's district is mapped to its row in either list; a district missing from
            // the advanced list gives -1, which the dropdown clamps to its first row.
            _districtDropdown.value = _dropdownDistrictIndex.IndexOf(action.district);
            _districtDropdown.interactable = isEditable && _districtDropdown.options.Count > 0;
        }
        if (_officerName != null) { _officerName.text = action.officerName; }
        SetSealStatus(action.isSealed);
        SetSignStatus(action.isSigned);
    }
    /// <summary>
    /// Once signed, the sign button is hidden and the signature and the kommissar's name are shown;
    /// false restores the button.
    /// </summary>
    private void SetSignStatus(bool isEnabled) {
        _signButton.gameObject.SetActive(!isEnabled);
        _sign.SetActive(isEnabled);
        _kommissarName.gameObject.SetActive(isEnabled);
    }
    private void SetSealStatus(bool isEnabled) {
        _sealButton.gameObject.SetActive(!isEnabled);
        _seal.SetActive(isEnabled);
    }
    public ActionState GetAction() {
        return _currentAction;
    }

    /// <summary>
    /// Replaces all options. It clears and refills the existing list when there is one, and
    /// otherwise assigns a new list.
    /// </summary>
    private void PopulateDropdown(Dropdown dropdown, string[] values) {
        List<Dropdown.OptionData> options = new List<Dropdown.OptionData>();
        for (int i = 0; i < values.Length; ++i) {
            options.Add(new Dropdown.OptionData(values[i]));
        }

        if (dropdown.options != null) {
            dropdown.options.Clear();

            dropdown.options.AddRange(options);
        }
        else {
            dropdown.options = options;
        }
    }

    private void OnDistrictSelected(int dropdownIndex) {
        _currentAction.district = _dropdownDistrictIndex[dropdownIndex];
    }
    private void OnSuspectSelected(int dropdownIndex) {
        _currentAction.suspect = _dropdownSuspectIndex[dropdownIndex];
        if (_suspectPortrait != null) { _suspectPortrait.SetSuspect(GameManager.Instance.GetSuspect(_currentAction.suspect)); }
    }

    private void OnSuspectPortraitClick(SuspectState suspect)
    {
        MenusController.Instance.ShowSuspectInfo(suspect);
    }

    /// <summary>
    /// Signing is one-way: a repeat click does nothing, and nothing in this class clears either the
    /// signed or the sealed flag.
    /// </summary>
    private void OnSignClick() {
        if (!_currentAction.isSigned) {
            _currentAction.isSigned = true;
            SetSignStatus(true);
        }
    }

    private void OnSealClick() {
        if (!_currentAction.isSealed) {
            _currentAction.isSealed = true;
            SetSealStatus(true);
            StartCoroutine(Shake(2.0f, 0.25f));
        }
    }
    /// <summary>
    /// Send does not submit anything here. It makes the warrant list turn off the entry for this
    /// action, and that entry's deselect event then hides the warrant through MenusController.
    /// </summary>
    private void OnSendClick() {
        MenusController.Instance.WarrantList.SetWarrantDeselect(_currentAction);
    }

    /// <summary>
    /// Moves the panel by random x/y offsets up to magnitude on each frame for duration seconds.
    /// damper stays 1 for the first 75% of the time and then falls linearly to 0. With the 2.0 and
    /// 0.25 s used by sealing, the full shake lasts 0.1875 s, at 87.5% the offset is at most 1.0,
    /// and at the end it is 0.
    /// </summary>
    private IEnumerator Shake(float magnitude, float duration) {
        float elapsed = 0.0f;

        Vector3 originalPos = transform.position;

        while (elapsed < duration) {
            elapsed += Time.deltaTime;

            float percentComplete = elapsed / duration;
            float damper = 1.0f - Mathf.Clamp(4.0f * percentComplete - 3.0f, 0.0f, 1.0f);

            float x = UnityEngine.Random.value * 2.0f - 1.0f;
            float y = UnityEngine.Random.value * 2.0f - 1.0f;
            x *= magnitude * damper;
            y *= magnitude * damper;

            transform.position = new Vector3(originalPos.x + x, originalPos.y + y, originalPos.z);

            yield return null;
        }

        // Ends at the position captured before the first frame, whatever offsets were applied.
        transform.position = originalPos;
    }
}
