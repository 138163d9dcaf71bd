// Replaces TPStarter, the Android plugin that keeps an activity in immersive (full-screen) mode.
// Off Android there is no activity; this remembers that the current one asked for immersive mode.
namespace TPStarter
{
	public static class ImmersiveMode
	{
		static bool added;

		public static bool ContainsCurrentActivity () {
			return added;
		}

		public static void AddCurrentActivity () {
			added = true;
			UnityEngine.Debug.Log ("ImmersiveMode: no Android activity here; the screen is already full");
		}
	}
}
