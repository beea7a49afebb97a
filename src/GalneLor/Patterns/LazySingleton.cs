using UnityEngine;

namespace GalneLor.Patterns
{
/// <summary>
/// The scene's T, or, when there is none, a new GameObject named after T that carries one.
/// </summary>
public class LazySingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    public static T Instance
    {
        get
        {
            T instance = Singleton<T>.Instance;
            if (instance == null)
            {
                instance = new GameObject(typeof(T).Name).AddComponent<T>();
            }
            return instance;
        }
    }
}
}
