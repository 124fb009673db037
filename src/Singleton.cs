using UnityEngine;


#if UNITY_WP8
#endif


public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (T)FindObjectOfType(typeof(T));

                if (instance == null)
                {
                    Debug.LogWarning("An instance of " + typeof(T) + " is needed in the scene, but there is none.");
                }
            }

            return instance;
        }
    }

    /// <summary>
    ///  Destroys duplicates of a singleton object
    /// </summary>
    public virtual void Awake()
    {
        if ((Instance != null) && (Instance != this)) DestroyImmediate(gameObject);
    }

}
