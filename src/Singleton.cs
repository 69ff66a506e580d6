/*
 * Gives a component type T one shared static instance. Instance first looks for an existing object
 * of T and creates a new GameObject with T added if none is found. Awake overwrites the stored
 * instance with whichever object wakes last.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : Component
{
    /// <summary>
    /// Because the class is generic, each closed type T has its own static field.
    /// </summary>
    protected static T _instance;

    public static T Instance
    {
        get
        {
            // インスタンスが未登録の場合
            if (_instance == null)
            {
                // T型の取得(とりあえず最初に見つかったやつ)
                _instance = (T)FindObjectOfType(typeof(T));

                // シーン上に存在しない場合
                if (_instance == null)
                {
                    GameObject singletonObject = new GameObject();
                    _instance = singletonObject.AddComponent<T>();
                }
            }

            return _instance;
        }
    }

    protected virtual void Awake()
    {
        // A later Awake replaces any earlier instance rather than keeping the first one.
        _instance = this as T;
    }
}
