using UnityEngine;

namespace GalneLor.Patterns
{
/// <summary>
/// The scene's T, or, when there is none, a new GameObject named after T that carries one.
/// </summary>
public class LazySingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<T>();
                if (_instance == null)
                {
                    _instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
            }
            return _instance;
        }
    }
}
}
