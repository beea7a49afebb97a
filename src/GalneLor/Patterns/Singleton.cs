using UnityEngine;

namespace GalneLor.Patterns
{
/// <summary>
/// The scene's one T, found on first use and found again once the previous one is destroyed.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<T>();
            }
            return _instance;
        }
    }
}
}
