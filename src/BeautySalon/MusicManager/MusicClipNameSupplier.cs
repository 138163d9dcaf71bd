/// <summary>
/// Returns the name of the music clip to use for the given scene.
/// </summary>
public delegate string MusicClipNameSupplier(string sceneName);
