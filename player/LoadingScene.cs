// Scene 0, the loading scene, as its scene file holds it: one object with LoadingScript, which loads
// the main scene (build index 1) asynchronously.
using UnityEngine;

namespace Player
{
	public static class LoadingScene
	{
		public static void Build()
		{
			GameObject go = new GameObject("Loading");
			go.AddComponent<LoadingScript>();
		}
	}
}
