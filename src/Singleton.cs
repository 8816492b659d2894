using UnityEngine;

/// <summary>
/// Base of the scene's one-of-a-kind behaviours. Instance is the live T of the scene; once the one
/// it knew is destroyed it is looked up again.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
            }
            return instance;
        }
    }
}
