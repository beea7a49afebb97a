/*
 * Lists the player's warrants as pooled entries and passes entry events on to the menus and the
 * game manager. The pool subscribes this list to an entry's events when it hands the entry out and
 * unsubscribes when the entry is released, so a reused entry is not subscribed twice. Selecting an
 * entry shows its warrant and deselecting hides it. Deleting hides the warrant, removes the action
 * from the turn and returns the entry to the pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using GalneLor.Patterns;

using GalneLor.Optimization;

public class WarrantListUI : ShowHideUI
{
    [SerializeField]
    private GameObject _prefabElementUI;

    private GameObjectPool<WarrantListEntryUI> _entriesPool;

    protected override void Awake()
    {
        base.Awake();
        EnsureCleanPool();
    }

    /// <summary>
    /// The first call creates the pool and initializes it with 6. Later calls release every active
    /// entry, so PopulateList always starts from an empty list.
    /// </summary>
    private void EnsureCleanPool()
    {
        if (_entriesPool == null)
        {
            _entriesPool = new GameObjectPool<WarrantListEntryUI>(_prefabElementUI,
                                                                           Pool<WarrantListEntryUI>.PolicyType.LAZY,
                                                                           transform);
            _entriesPool.OnHold += entry => {
                entry.OnSelect += OnSelectWarrant;
                entry.OnDeselect += OnDeselectWarrant;
                entry.OnDelete += OnDeleteWarrant;
            };
            _entriesPool.OnRelease += entry => {
                entry.OnSelect -= OnSelectWarrant;
                entry.OnDeselect -= OnDeselectWarrant;
                entry.OnDelete -= OnDeleteWarrant;
            };
            
            _entriesPool.InitializePool(6);
        }
        else { _entriesPool.ReleaseAll(); }
    }

    /// <summary>
    /// Does the same create-or-release step for any pool passed by reference, initializing a new
    /// pool with 2.
    /// </summary>
    private void EnsureCleanPool<T>(ref GameObjectPool<T> pool, GameObject prefabElement) where T : Component
    {
        if (pool == null)
        {
            pool = new GameObjectPool<T>(prefabElement, Pool<T>.PolicyType.LAZY, transform);
            pool.InitializePool(2);
        } 
        else
        { 
            pool.ReleaseAll(); 
        }
    }

    public void PopulateList(IEnumerable<ActionState> warrants) {
        EnsureCleanPool();

        if (warrants != null) {
            foreach (ActionState warrant in warrants) {
                // Only player-faction actions get an entry; all others are skipped.
                if (warrant.faction == FactionIndex.Player) {
                    WarrantListEntryUI entry = _entriesPool.GetAvailable();
                    entry.SetAction(warrant);
                }
            }
        }
    }
    /// <summary>
    /// Only the first entry whose action equals the given one is turned on.
    /// </summary>
    public void SetWarrantSelected(ActionState action)
    {
        foreach (WarrantListEntryUI entry in _entriesPool.GetActiveElements()) {
            if (entry.GetAction() == action) {
                entry.ForceSelection();
                break;
            }
        }
    }
    public void SetWarrantDeselect(ActionState action)
    {
        foreach (WarrantListEntryUI entry in _entriesPool.GetActiveElements()) {
            if (entry.GetAction() == action) {
                entry.ForceDeselection();
                break;
            }
        }
    }
    public void DeselectAllWarrants()
    {
        foreach (WarrantListEntryUI entry in _entriesPool.GetActiveElements()) {
            entry.ForceDeselection();
        }
    }

    private void OnSelectWarrant(WarrantListEntryUI entry) {
        MenusController.Instance.ShowWarrant(entry.GetAction());
    }
    private void OnDeselectWarrant(WarrantListEntryUI entry) {
        MenusController.Instance.HideWarrant(entry.GetAction());
    }
    /// <summary>
    /// Hides the warrant before the action is removed and the entry is released; releasing also
    /// detaches this list's handlers from the entry.
    /// </summary>
    private void OnDeleteWarrant(WarrantListEntryUI entry) {
        OnDeselectWarrant(entry);
        GameManager.Instance.RemoveTurnAction(entry.GetAction());
        _entriesPool.Release(entry);
    }
}
