using UnityEngine;
using Xunit;

// The engine stand-in is static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Setup {
	// A new scene on a new device: no PlayerPrefs, then the first frame (Awake, Start).
	public static Scene Fresh() {
		var s = new Scene();
		PlayerPrefs.DeleteAll();
		Engine.Frame();
		return s;
	}
}
