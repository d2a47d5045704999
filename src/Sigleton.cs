using UnityEngine;

/// <summary>
/// 单例基类：场景中激活的那一个，没有则新建
/// </summary>
public class Sigleton<T> : MonoBehaviour where T : Sigleton<T>, new()
{
    private static T instance;

    public static T Instance
    {
        get
        {
            // A destroyed instance (the scene was reloaded) compares equal to null.
            if (instance == null) instance = FindObjectOfType<T>();
            if (instance == null) instance = new GameObject(typeof(T).Name).AddComponent<T>();
            return instance;
        }
    }
}
