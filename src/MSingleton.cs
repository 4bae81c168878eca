/*
 * Gives each MonoBehaviour subclass T one static Instance, set in Awake; any later copy logs an
 * error and destroys its own GameObject.
 */
using UnityEngine;

public class MSingleton<T> : MonoBehaviour where T:MonoBehaviour {
    
    private static T instance;

	public static T Instance
    {
        get { return instance; }
        set { instance = value; }
    }

	public virtual void Awake()
    {
		if (instance != null)
        {
			Debug.LogError("MSingleton: Cant create another instance " + gameObject.name);
			Destroy(gameObject);
        }
        else
        {
			instance = this as T;
        }
    }
}
