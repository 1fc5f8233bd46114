/*
 * Keeps one instance across scene loads: the first to wake stores itself and survives loading, and
 * any later copy destroys its own GameObject.
 */
using UnityEngine;

public class MyUnitySingleton : MonoBehaviour {
	
	private static MyUnitySingleton instance = null;
	public static MyUnitySingleton Instance {
		get { return instance; }
	}

	void Awake() {
		if (instance != null && instance != this) {
			Destroy(this.gameObject);
			return;
		}
		
		instance = this;
	DontDestroyOnLoad(this.gameObject);
	}
	
}
