/*
 * Fills one of two folders on a single panel and switches between them. SetDistrictInfo reads the
 * district, faction and social class tables and GameManager's current counts, then rebuilds two
 * pooled row lists; SetSuspectInfo fills the suspect folder. Each suspect row is mapped to its
 * SuspectState, so clicking a row raises OnSuspectSelected with that suspect. Switching folders is
 * left to the caller.
 */
using System;
using System.Collections.Generic;
using GalneLor.Optimization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Two folders, one shown at a time: the selected district's, with its suspects, and a suspect's.
/// </summary>
public class FoldersPanelUI : ShowHideUI
{
    [SerializeField] private GameObject _districtFolder;
    [SerializeField] private Text _districtName;
    [SerializeField] private Text _districtDescription;
    [SerializeField] private Text _districtController;
    [SerializeField] private Text _districtInfluence;
    [SerializeField] private Text _districtSuspects;
    [SerializeField] private Text _districtPrisoners;
    [SerializeField] private Transform _socialClassesRoot;
    [SerializeField] private GameObject _prefabSocialClass;
    [SerializeField] private Transform _suspectListRoot;
    [SerializeField] private GameObject _prefabSuspectEntry;

    [SerializeField] private GameObject _suspectFolder;
    [SerializeField] private SuspectPortraitUI _suspectPortrait;
    [SerializeField] private Text _suspectName;
    [SerializeField] private Text _suspectProfession;
    [SerializeField] private Text _suspectStatus;

    /// <summary>
    /// Released rows are deactivated, not destroyed, and the next SetDistrictInfo call reuses them.
    /// </summary>
    private GameObjectPool<TextEntryUI> _socialClassesPool;
    private GameObjectPool<TextEntryUI> _suspectEntriesPool;
    /// <summary>
    /// The suspect each listed entry stands for.
    /// </summary>
    private Dictionary<TextEntryUI, SuspectState> _listedSuspects = new Dictionary<TextEntryUI, SuspectState>();

    public event Action<SuspectState> OnSuspectSelected;

    protected override void Awake()
    {
        base.Awake();

        // InitializePool(0) makes no rows up front; rows appear as GetAvailable asks for them.
        _socialClassesPool = new GameObjectPool<TextEntryUI>(_prefabSocialClass, Pool<TextEntryUI>.PolicyType.LAZY, _socialClassesRoot);
        _socialClassesPool.InitializePool(0);
        _suspectEntriesPool = new GameObjectPool<TextEntryUI>(_prefabSuspectEntry, Pool<TextEntryUI>.PolicyType.LAZY, _suspectListRoot);
        // Each entry's button is wired once, when the pool creates it.
        _suspectEntriesPool.OnInstance += entry => entry.GetComponent<Button>().onClick.AddListener(() => OnSuspectEntryClicked(entry));
        _suspectEntriesPool.InitializePool(0);
    }

    /// <summary>
    /// Both folders wake with the panel, so that the suspect portrait is ready; then the district one
    /// stays.
    /// </summary>
    void Start()
    {
        SwitchToDistrictFolder();
    }

    public void SetDistrictInfo(DistrictIndex index)
    {
        DistrictDB districts = GameData<DistrictDB, DistrictData>.Load("DistrictDB");
        DistrictData district = districts.GetRowData(index);
        _districtName.text = district.name;
        _districtDescription.text = district.description;
        // The controller comes from GameManager and is used as the FactionDB row index.
        _districtController.text = GameData<FactionDB, FactionData>.Load("FactionDB").GetRowData(GameManager.Instance.GetDistrictController(index)).name;
        // The value is rounded, then clamped: 0.456 gives 46, 1.2 gives 100 and -0.1 gives 0.
        // Math.Round rounds halves to even, so 0.125 gives 12.
        _districtInfluence.text = "Influence " + Mathf.Clamp((int)Math.Round(GameManager.Instance.GetDistrictState(index).currentInfuence * 100), 0, 100) + "%";
        _districtSuspects.text = "Suspects " + GameManager.Instance.GetDistrictSuspectsCount(index);
        _districtPrisoners.text = "Prisoners " + GameManager.Instance.GetDistrictSuspectsPrisonersCount(index);

        // Releasing first hides the previous district's rows before the new ones are drawn from
        // the same pool.
        _socialClassesPool.ReleaseAll();
        SocialClassDB socialClasses = GameData<SocialClassDB, SocialClassData>.Load("SocialClassDB");
        foreach (SocialClassIndex socialClass in districts.GetSocialClasses(index))
        {
            SocialClassData data = socialClasses.GetRowData(socialClass);
            TextEntryUI entry = _socialClassesPool.GetAvailable();
            entry.setText(data.name);
            entry.setSprite(data.sprite);
            entry.setTooltipText(data.description);
        }

        _suspectEntriesPool.ReleaseAll();
        // The map is cleared along with the release, so it only ever holds rows listed for the
        // current district.
        _listedSuspects.Clear();
        foreach (SuspectState suspect in GameManager.Instance.GetDistrictSuspects(index))
        {
            TextEntryUI entry = _suspectEntriesPool.GetAvailable();
            entry.setText(suspect.GetFullName());
            _listedSuspects[entry] = suspect;
        }
    }

    public void SetSuspectInfo(SuspectState suspect)
    {
        _suspectPortrait.SetSuspect(suspect);
        _suspectName.text = suspect.GetFullName();
        _suspectProfession.text = suspect.profession;
        _suspectStatus.text = suspect.status.ToString();
    }

    public void SwitchToDistrictFolder()
    {
        // Hiding one folder before showing the other leaves exactly one active after either
        // switch.
        _suspectFolder.SetActive(false);
        _districtFolder.SetActive(true);
    }

    public void SwitchToSuspectFolder()
    {
        _districtFolder.SetActive(false);
        _suspectFolder.SetActive(true);
    }

    private void OnSuspectEntryClicked(TextEntryUI entry)
    {
        if (OnSuspectSelected != null)
        {
            // The clicked row is looked up in _listedSuspects, which SetDistrictInfo fills for
            // every row it lists; a row not in it makes the indexer throw.
            OnSuspectSelected(_listedSuspects[entry]);
        }
    }
}
