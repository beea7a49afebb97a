/*
 * Draws a suspect portrait from layered part objects and reports clicks on it. Awake gathers the
 * parts under each serialized root into arrays. SetSuspect then picks the man or woman root and,
 * for each facial section, either shows the one part at the suspect's stored index when that clue
 * is known or hides the whole section. The suspect last passed in is kept so the background button
 * can raise OnSuspectPortraitClick with it, which means SetSuspect must run after Awake.
 */
using System;
using GalneLor.Helpers;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SuspectPortraitUI : MonoBehaviour
{
    [SerializeField] private Image _background;
    [SerializeField] private Button _backgroundButton;

    /// <summary>
    /// Index 0 holds the man root and index 1 the woman root, as SetManSuspect and SetWomanSuspect
    /// toggle them, so SetSuspect needs at least two entries.
    /// </summary>
    [SerializeField] private GameObject[] _GenderRoot;

    [SerializeField] private Transform _ManBodyRoot;
    private GameObject[] _ManBodyParts;
        
    [SerializeField] private Transform _ManHairRoot;
    private GameObject[] _ManHairParts;
        
    [SerializeField] private Transform _ManEyesRoot;
    private GameObject[] _ManEyesParts;
        
    [SerializeField] private Transform _ManNoseRoot;
    private GameObject[] _ManNoseParts;
        
    [SerializeField] private Transform _ManMouthRoot;
    private GameObject[] _ManMouthParts;
        
    [SerializeField] private Transform _ManEarsRoot;
    private GameObject[] _ManEarsParts;
        
    [SerializeField] private Transform _WomanBodyRoot;
    private GameObject[] _WomanBodyParts;
        
    [SerializeField] private Transform _WomanHairRoot;
    private GameObject[] _WomanHairParts;
        
    [SerializeField] private Transform _WomanEyesRoot;
    private GameObject[] _WomanEyesParts;
        
    [SerializeField] private Transform _WomanNoseRoot;
    private GameObject[] _WomanNoseParts;
        
    [SerializeField] private Transform _WomanMouthRoot;
    private GameObject[] _WomanMouthParts;
        
    [SerializeField] private Transform _WomanEarsRoot;
    private GameObject[] _WomanEarsParts;

    private SuspectState _currentSuspect;
    /// <summary>
    /// Raised from the background button with the current suspect, and not raised while no suspect
    /// is set.
    /// </summary>
    public event Action<SuspectState> OnSuspectPortraitClick;

    private void Awake()
    {
        // Each call passes a root and its part array by ref to the helper; these are the only
        // writes to the part arrays in this class, so SetSuspect relies on Awake having run.
        ComponentHelper.CacheChildsFromRoot(this._ManBodyRoot, ref this._ManBodyParts);
        ComponentHelper.CacheChildsFromRoot(this._ManHairRoot, ref this._ManHairParts);
        ComponentHelper.CacheChildsFromRoot(this._ManEyesRoot, ref this._ManEyesParts);
        ComponentHelper.CacheChildsFromRoot(this._ManNoseRoot, ref this._ManNoseParts);
        ComponentHelper.CacheChildsFromRoot(this._ManMouthRoot, ref this._ManMouthParts);
        ComponentHelper.CacheChildsFromRoot(this._WomanBodyRoot, ref this._WomanBodyParts);
        ComponentHelper.CacheChildsFromRoot(this._WomanHairRoot, ref this._WomanHairParts);
        ComponentHelper.CacheChildsFromRoot(this._WomanEyesRoot, ref this._WomanEyesParts);
        ComponentHelper.CacheChildsFromRoot(this._WomanNoseRoot, ref this._WomanNoseParts);
        ComponentHelper.CacheChildsFromRoot(this._WomanMouthRoot, ref this._WomanMouthParts);

        if (this._backgroundButton != null)
        {
            // Registered once; the listener reads _currentSuspect at click time, so it follows
            // later SetSuspect calls.
            this._backgroundButton.onClick.AddListener(OnBackgroundClick);
        }
    }

    public void SetSuspect(SuspectState suspect)
    {
        // A null suspect hides both gender roots, leaves the section parts untouched and makes the
        // button non-interactable below.
        if (suspect == null)
        {
            this._GenderRoot[0].SetActive(false);
            this._GenderRoot[1].SetActive(false);
        }
        else if (suspect.gender == SuspectGender.Male)
        {
            SetManSuspect(suspect);
        }
        else
        {
            // Any gender value other than Male takes the woman portrait.
            SetWomanSuspect(suspect);
        }

        // Stored after drawing, null included, so a click refers to the suspect now shown.
        this._currentSuspect = suspect;

        if (this._backgroundButton != null)
        {
            this._backgroundButton.interactable = this._currentSuspect != null;
        }
    }

    /// <summary>
    /// Same steps as SetManSuspect on the woman arrays: body, hair, eyes, nose and mouth are each
    /// checked against their own known-clue flag, so a partly investigated suspect shows just the
    /// known features.
    /// </summary>
    private void SetWomanSuspect(SuspectState suspect)
    {
        this._GenderRoot[0].SetActive(false);
        this._GenderRoot[1].SetActive(true);

        if (suspect.IsKnown(SuspectCluesKnownType.PortraitBody))
        {
            EnablePortraitSection(this._WomanBodyParts, suspect.portraitBodyIndex);
        }
        else
        {
            DisablePortraitSection(this._WomanBodyParts);
        }

        if (suspect.IsKnown(SuspectCluesKnownType.PortraitHair))
        {
            EnablePortraitSection(this._WomanHairParts, suspect.portraitHairIndex);
        }
        else
        {
            DisablePortraitSection(this._WomanHairParts);
        }

        if (suspect.IsKnown(SuspectCluesKnownType.PortraitEyes))
        {
            EnablePortraitSection(this._WomanEyesParts, suspect.portraitEyesIndex);
        }
        else
        {
            DisablePortraitSection(this._WomanEyesParts);
        }

        if (suspect.IsKnown(SuspectCluesKnownType.PortraitNose))
        {
            EnablePortraitSection(this._WomanNoseParts, suspect.portraitNoseIndex);
        }
        else
        {
            DisablePortraitSection(this._WomanNoseParts);
        }

        if (suspect.IsKnown(SuspectCluesKnownType.PortraitMouth))
        {
            EnablePortraitSection(this._WomanMouthParts, suspect.portraitMouthIndex);
        }
        else
        {
            DisablePortraitSection(this._WomanMouthParts);
        }
    }
    
    /// <summary>
    /// The man root goes on and the woman root off first, so one gender's parts are visible; each
    /// section then shows the suspect's part if its clue is known, else is fully hidden.
    /// </summary>
    private void SetManSuspect(SuspectState suspect)
    {
        this._GenderRoot[0].SetActive(true);
        this._GenderRoot[1].SetActive(false);
        
        if (suspect.IsKnown(SuspectCluesKnownType.PortraitBody))
        {
            EnablePortraitSection(this._ManBodyParts, suspect.portraitBodyIndex);
        }
        else
        {
            DisablePortraitSection(this._ManBodyParts);
        }

        if (suspect.IsKnown(SuspectCluesKnownType.PortraitHair))
        {
            EnablePortraitSection(this._ManHairParts, suspect.portraitHairIndex);
        }
        else
        {
            DisablePortraitSection(this._ManHairParts);
        }

        if (suspect.IsKnown(SuspectCluesKnownType.PortraitEyes))
        {
            EnablePortraitSection(this._ManEyesParts, suspect.portraitEyesIndex);
        }
        else
        {
            DisablePortraitSection(this._ManEyesParts);
        }

        if (suspect.IsKnown(SuspectCluesKnownType.PortraitNose))
        {
            EnablePortraitSection(this._ManNoseParts, suspect.portraitNoseIndex);
        }
        else
        {
            DisablePortraitSection(this._ManNoseParts);
        }

        if (suspect.IsKnown(SuspectCluesKnownType.PortraitMouth))
        {
            EnablePortraitSection(this._ManMouthParts, suspect.portraitMouthIndex);
        }
        else
        {
            DisablePortraitSection(this._ManMouthParts);
        }
    }

    /// <summary>
    /// Activates just the part at index and deactivates the rest, and an index outside 0..Length-1
    /// hides every part. For example, with four hair parts and index 2, parts 0, 1 and 3 go
    /// inactive and part 2 active.
    /// </summary>
    private void EnablePortraitSection(GameObject[] sectionParts, int index)
    {
        for (var i = 0; i < sectionParts.Length; i++)
        {
            sectionParts[i].SetActive(i == index);
        }
    }

    /// <summary>
    /// Hides every part of a section whose clue is not yet known.
    /// </summary>
    private void DisablePortraitSection(GameObject[] sectionParts)
    {
        for (var i = 0; i < sectionParts.Length; i++)
        {
            sectionParts[i].SetActive(false);
        }
    }

    /// <summary>
    /// Requires a set suspect, an active and enabled button and at least one subscriber before
    /// invoking.
    /// </summary>
    private void OnBackgroundClick()
    {
        if (this._currentSuspect != null && this._backgroundButton.isActiveAndEnabled && this.OnSuspectPortraitClick != null)
        {
            this.OnSuspectPortraitClick.Invoke(this._currentSuspect);
        }
    }
}
