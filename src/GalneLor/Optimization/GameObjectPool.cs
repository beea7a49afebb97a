using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace GalneLor.Optimization
{
/// <summary>
/// Pool whose elements are available while their GameObject is inactive: new elements start inactive,
/// holding activates them and releasing deactivates them.
/// </summary>
public class GameObjectPool<T> : Pool<T> where T : Component
{
    public GameObjectPool(GameObject cloneObject, PolicyType policy, Transform parent)
        : base(cloneObject, policy, parent)
    {
        _initMethod = element => element.gameObject.SetActive(false);
        _availablePred = element => !element.gameObject.activeSelf;
        // Under STATIC an exhausted pool holds null.
        _holdMethod = element => { if (element != null) element.gameObject.SetActive(true); };
        _releaseMethod = element => element.gameObject.SetActive(false);
    }

    public void Release(T element)
    {
        ReleaseElement(element);
    }

    public IEnumerable<T> GetActiveElements()
    {
        return _pooledElements.Where(element => element.gameObject.activeSelf).ToList();
    }
}
}
