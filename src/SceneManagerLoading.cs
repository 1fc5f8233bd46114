using UnityEngine;
using System;

/// <summary>
/// Intermediate scene shown between levels; it frees memory, then loads the level named in
/// Globals.LevelToLoad.
/// </summary>
public class SceneManagerLoading : MonoBehaviour 
{
	private float timer;
	 
	// Use this for initialization
	void Start () 
	{
		// Releasing unused assets before collecting lets the collector reclaim objects the
		// previous scene left behind.
		Resources.UnloadUnusedAssets();
		
		System.GC.Collect();
	}
	
	// Update is called once per frame
	void Update () 
	{
		print("SceneManagerLoading");
		
		// The timer is never set, so it starts at zero and the load is requested on the first
		// frame.
		if (timer <= 0)
		{
			Application.LoadLevel(Globals.LevelToLoad);
		}
		else
		{
			timer -= Time.deltaTime;
		}
	}
}
