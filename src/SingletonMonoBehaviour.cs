/*
 * Gives component type T one shared instance. Awake registers the component itself. When none is
 * registered, Instance finds a GameObject named after T or creates one, then gets or adds T on it.
 */
using UnityEngine;

public class SingletonMonoBehaviour<T> : MonoBehaviour where T : Component  {
	private static T _instance;
	
	public static T Instance {
		get {
		    if (_instance == null)
		    {
		        System.Type t = typeof(T);
		        
		        Debug.LogWarning("Creating new singleton instance (" + t.ToString() + ")");
		        
		        GameObject go = GameObject.Find(t.ToString());
		        if (go == null)
		            go = new GameObject(t.ToString());
		        
		        T instance = go.GetComponent<T>();
		        if (instance == null)
		            instance = go.AddComponent<T>();
		        
		        _instance = instance;
		    }
			
			return _instance;
		}
	}
	
	protected void Awake()
	{
		// A later Awake overwrites the earlier instance.
		_instance = this as T;
	}
}
