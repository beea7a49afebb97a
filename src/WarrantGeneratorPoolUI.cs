/*
 * Shows and hides warrant widgets for actions, drawing each from one of three pools chosen by the
 * action's type. Awake prepares each pool from its prefab. ShowWarrant places a pooled widget near
 * this transform, fills it from the action and records it, and HideWarrant uses that record to
 * return it.
 */
using System.Collections.Generic;
using GalneLor.Optimization;
using UnityEngine;
using Random = UnityEngine.Random;

public class WarrantGeneratorPoolUI : ShowHideUI
{
    [SerializeField] private GameObject _prefabWarrantInfluence;
    [SerializeField] private GameObject _prefabWarrantInvestigate;
    [SerializeField] private GameObject _prefabWarrantCapture;
        
    private GameObjectPool<WarrantInfoUI> _influenceWarrantsPool;
    private GameObjectPool<WarrantInfoUI> _investigateWarrantsPool;
    private GameObjectPool<WarrantInfoUI> _captureWarrantsPool;
    private Dictionary<ActionState, WarrantInfoUI> _visibleWarrants;

    protected override void Awake()
    {
        base.Awake();
        this._visibleWarrants = new Dictionary<ActionState, WarrantInfoUI>();
        
        EnsureCleanPool(ref this._influenceWarrantsPool, this._prefabWarrantInfluence);
        EnsureCleanPool(ref this._investigateWarrantsPool, this._prefabWarrantInvestigate);
        EnsureCleanPool(ref this._captureWarrantsPool, this._prefabWarrantCapture);
    }

    /// <summary>
    /// Creates a pool for the prefab under this transform and calls InitializePool(2) when none
    /// exists, otherwise releases all its elements for reuse.
    /// </summary>
    private void EnsureCleanPool<T>(ref GameObjectPool<T> pool, GameObject prefabElement) where T : Component
    {
        if (pool == null)
        {
            pool = new GameObjectPool<T>(prefabElement, Pool<T>.PolicyType.LAZY, this.transform);
            pool.InitializePool(2);
        }
        else
        {
            pool.ReleaseAll();
        }
    }

    public void ShowWarrant(ActionState action)
    {
        // Action types other than these three show nothing.
        switch (action.action)
        {
            case ActionType.IncrementInfluence:
                ShowWarrantFromPool(this._influenceWarrantsPool, action);
                break;
            case ActionType.InvestigateDistrict:
                ShowWarrantFromPool(this._investigateWarrantsPool, action);
                break;
            case ActionType.ArrestSuspect:
                ShowWarrantFromPool(this._captureWarrantsPool, action);
                break;
        }
    }

    private void ShowWarrantFromPool(GameObjectPool<WarrantInfoUI> warrantPool, ActionState action)
    {
        var warrant = warrantPool.GetAvailable();
        // onUnitSphere times 10 offsets the widget in a random direction at distance 10, z
        // included.
        warrant.transform.position = this.transform.position + (Random.onUnitSphere*10);
        warrant.SetInfo(action);

        // Dictionary.Add throws on an action already shown, so each action must be hidden before
        // being shown again.
        this._visibleWarrants.Add(action, warrant);
    }

    public void HideWarrant(ActionState action)
    {
        WarrantInfoUI warrant;
        if (this._visibleWarrants.TryGetValue(action, out warrant))
        {
            // Mirrors ShowWarrant's switch; any type besides investigate or arrest resolves to the
            // influence pool.
            var warrantPool = action.action == ActionType.InvestigateDistrict ? this._investigateWarrantsPool
                : action.action == ActionType.ArrestSuspect ? this._captureWarrantsPool
                : this._influenceWarrantsPool;
            warrantPool.Release(warrant);
            this._visibleWarrants.Remove(action);
        }
    }
}
