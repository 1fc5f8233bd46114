using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Every test starts from a new game: no objects, no saved progress, the game's statics as they
/// are when the program starts, and a fixed random seed.
/// </summary>
public abstract class Fresh
{
	protected Fresh()
	{
		StandIn.Reset();
		PlayerPrefs.DeleteAll();
		typeof(Globals).TypeInitializer.Invoke(null, null);
		Random.seed = 7;
	}
}
