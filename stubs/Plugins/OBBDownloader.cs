// Replaces the Google Play APK-expansion (OBB) downloader component. All the game's data is installed with it here,
// so there is nothing left to download.
using UnityEngine;

public class OBBDownloader : MonoBehaviour
{
	public bool NeedFinishDownload () {
		return false;
	}
}
