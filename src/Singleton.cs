/*
 * Gives one shared T per type. Instance returns a T already in the scene, or else creates a named
 * GameObject holding a new T that is kept across scene loads.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
     private static T _instance;
     private static object _lock = new object();
     private static bool applicationIsQuitting = false;
     
     public static T Instance
     {
          get
          {
				// Once any instance of this singleton type is destroyed, Instance returns null for
				// that type from then on.
				if (applicationIsQuitting) {
					return null;
				}
        
				lock(_lock)
				{
					if (_instance == null)
					{
						_instance = (T) FindObjectOfType(typeof (T));
	                 
						// When more than one T exists, the first one found is returned and no new
						// object is made.
						if ( FindObjectsOfType(typeof(T)).Length > 1 )
						{
							return _instance;
						}
	                 
						if (_instance == null)
						{
							GameObject singleton = new GameObject();
							_instance = singleton.AddComponent<T>();
							singleton.name = "(singleton) "+ typeof(T).ToString();
	                         
							DontDestroyOnLoad(singleton);
						}
					}
	            
					return _instance;
				}
          }
     }
     
     public void OnDestroy()
     {
          applicationIsQuitting = true;
     }
}
