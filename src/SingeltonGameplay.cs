/*
 * Gives each component type one shared instance. Instance finds one in the scene or creates it on
 * a hidden GameObject, and Awake keeps the first instance while destroying the GameObjects of
 * later duplicates.
 */
using UnityEngine;

public class SingeltonBase<T>: MonoBehaviour where T : Component
{
    private static T _instance;

    public static T Instance
    {
        get
        {

            if (_instance == null)
            {
                _instance = FindObjectOfType (typeof(T)) as T;
                if (_instance == null)
                {
                    _instance = new GameObject { hideFlags = HideFlags.HideAndDontSave }.AddComponent (typeof(T)) as T;
                }
            }
            return _instance;
        }
    }

    public virtual void Awake()
    {
		if(_instance == null)
		{
			_instance = this as T;
		}
		else if (_instance != this)
		{
			Destroy(gameObject);
		}
	}
}
