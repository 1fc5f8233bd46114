using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Every test starts from a new game: no objects, no saved progress, the game's statics as they
/// were when the program started, and a fixed random seed.
/// </summary>
public abstract class Fresh
{
	static readonly Dictionary<FieldInfo, object> startValues = new Dictionary<FieldInfo, object>();

	static Fresh()
	{
		foreach (FieldInfo f in typeof(Globals).GetFields(BindingFlags.Static | BindingFlags.Public)) startValues[f] = f.GetValue(null);
	}

	protected Fresh()
	{
		StandIn.Reset();
		PlayerPrefs.DeleteAll();
		foreach (KeyValuePair<FieldInfo, object> start in startValues) start.Key.SetValue(null, start.Value);
		Random.seed = 7;
	}
}
