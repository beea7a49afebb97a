/*
 * Keeps a list of reusable T components, each on its own GameObject that is cloned from a template
 * or created bare, and parented under one transform. InitializePool must run first, because it
 * creates the list that every other member reads. GetAvailable scans round-robin from a cursor for
 * an element that the built-in check or a caller predicate accepts. When none qualifies, the
 * policy decides: LAZY grows the pool and EAGER recycles the element at the cursor after releasing
 * it. Init, hold and release each call an optional protected delegate and then the matching event.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace GalneLor.Optimization
{
public class Pool<T> where T : Component
{
    protected Action<T> _initMethod;
    protected Action<T> _holdMethod;
    protected Action<T> _releaseMethod;
    /// <summary>
    /// With no predicate set, no element counts as available on its own, so only caller predicates
    /// in GetAvailable can pick an existing element.
    /// </summary>
    protected Predicate<T> _availablePred;

    protected List<T>	_pooledElements;
    protected PolicyType _policy;
    /// <summary>
    /// Round-robin cursor: the index where the next GetAvailable scan begins.
    /// </summary>
    protected int		_nextElementIdx;
    
    protected Transform _parentTransform;
    protected GameObject _cloneObject;

    public Pool(GameObject cloneObject, PolicyType policy, Transform parent)
    {
        _cloneObject = cloneObject;
        _policy = policy;
        _parentTransform = parent;
    }

    // Events Interface
    public event Action<T> OnInstance;
    public event Action<T> OnHold;
    public event Action<T> OnRelease;

    /// <summary>
    /// Returns the number of elemenents in the pool.
    /// </summary>
    public int Count
    {
        get { return _pooledElements.Count; }
    }
	
    /// <summary>
    /// Initializes the pool with a number of predefined elements.
    /// </summary>
    /// <param name="numElements">Number of elements to instantiate</param>
    public void InitializePool(int numElements)
    {
        _nextElementIdx = 0;
        // Calling this again starts a new list. Objects created earlier stay in the scene but
        // leave the pool.
        _pooledElements = new List<T>(numElements);
        for(int i = 0; i < numElements; ++i)
        {
            Add();
        }
    }

    /// <summary>
    /// Returns an available pooled element. This method updates the pool state transparently to the user.
    /// </summary>
    public T GetAvailable(params Predicate<T>[] _availablePreds)
    {
        T usedElement = null;
        for (int i = 0; i < _pooledElements.Count && usedElement == null; ++i)
        {
            // With 4 elements and the cursor at 3, indices 3, 0, 1, 2 are tried. If 0 is taken,
            // the cursor moves to 1.
            int elementIdx = (_nextElementIdx + i) % _pooledElements.Count;
			
            if (AvailableElement(_pooledElements[elementIdx]))
            {
                usedElement = _pooledElements[elementIdx];
                _nextElementIdx = (elementIdx + 1) % _pooledElements.Count;
            }
            else if (_availablePreds != null)
            {
                foreach (Predicate<T> pred in _availablePreds)
                {
                    if (pred(_pooledElements[elementIdx]))
                    {
                        usedElement = _pooledElements[elementIdx];
                        _nextElementIdx = (elementIdx + 1) % _pooledElements.Count;
                        break;
                    }
                }
            }
        }
        
        if (usedElement == null)
        {
            // STATIC has no case, so it neither grows nor recycles.
            switch (_policy)
            {
            case PolicyType.LAZY:
                Add();
                // LAZY uses the element just appended and leaves the cursor unchanged.
                usedElement = _pooledElements[_pooledElements.Count - 1];
                break;

            case PolicyType.EAGER:
                // With 4 elements and the cursor at 3, element 3 is released, then held again, and
                // the cursor wraps to 0.
                usedElement = _pooledElements[_nextElementIdx];
                _nextElementIdx = (_nextElementIdx + 1) % _pooledElements.Count;
                ReleaseElement(usedElement);
                break;
            }
        }
        // Every returned element goes through the hold hook and then OnHold.
        HoldElement(usedElement);
        return usedElement;
    }
    
    private void Add()
    {
        GameObject usedObject = null;
        T usedElement = null;
        if(_cloneObject == null)
        {
            // The name index is the count before adding, so names run PoolItem 0, PoolItem 1 and
            // so on.
            usedObject = new GameObject("PoolItem " + _pooledElements.Count);
        }
        else
        {
            usedObject = GameObject.Instantiate(_cloneObject);
            usedObject.name = "PoolItem " + _pooledElements.Count;
            usedElement = usedObject.GetComponent<T>();
        }

        // A bare object, or a clone that lacks T, gets T added here.
        if (usedElement == null)
        {
            usedElement = usedObject.AddComponent<T>();  
        }

        // Passing false keeps the object's local position, rotation and scale rather than its
        // world placement.
        usedObject.transform.SetParent(_parentTransform, false);
        InitialiceElement(usedElement);
        // Initialisation runs before the element joins the list, so OnInstance handlers still see
        // the previous Count.
        _pooledElements.Add(usedElement);
    }

    protected virtual void InitialiceElement(T usedElement)
    {
        if (_initMethod != null)
        {
            _initMethod(usedElement);
        }
        if (OnInstance != null)
        {
            OnInstance(usedElement);
        }
    }

    protected virtual bool AvailableElement(T usedElement)
    {
        if (_availablePred != null)
        {
            return _availablePred(usedElement);
        }
        else
        {
            return false;
        }
    }

    protected virtual void HoldElement(T usedElement)
    {
        if (_holdMethod != null)
        {
            _holdMethod(usedElement);
        }
        if (OnHold != null)
        {
            OnHold(usedElement);
        }
    }

    protected virtual void ReleaseElement(T usedElement)
    {
        if (_releaseMethod != null)
        {
            _releaseMethod(usedElement);
        }
        if (OnRelease != null)
        {
            OnRelease(usedElement);
        }
    }

    /// <summary>
    /// Every element gets the release hook and OnRelease, even ones never held. The list is kept
    /// and the cursor returns to 0.
    /// </summary>
    public void ReleaseAll()
    {
        foreach (T usedElement in _pooledElements)
        {
            ReleaseElement(usedElement);
        }
        _nextElementIdx = 0;
    }

    // Enumerations
    public enum PolicyType { STATIC, EAGER, LAZY };
}
}
