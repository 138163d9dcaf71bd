/*
 * A push button for the massage chairs. Its animation plays at speed zero and only advances after
 * a touch release. The OnSwitchOn and OnSwitchOff messages freeze it again, set the on flag and
 * dispatch OnChairButton to listeners. The looping massage sound is stopped in Update once neither
 * of the two buttons found by name is on.
 */
using UnityEngine;

public class BeautySalonChairButton : DispatchingMonoBehaviour
{
    private bool on;

    public AudioSource massageChairSound;


    /// <summary>
    /// These statics are shared by every instance, and each instance's Start reassigns them by
    /// finding chairbutton1 and chairbutton2.
    /// </summary>
    public static GameObject chairbutton1;
    public static GameObject chairbutton2;
    public static BeautySalonChairButton buttonScript1;
    public static BeautySalonChairButton buttonScript2;


    private void Awake()
    {
        animation.Play();
        AnimationHelper.SetPlaySpeed(animation, 0.0f);
    }

	private void Start()
	{
		chairbutton1 = GameObject.Find("chairbutton1");
		chairbutton2 = GameObject.Find("chairbutton2");
		buttonScript1 = chairbutton1.GetComponent<BeautySalonChairButton>();
		buttonScript2 = chairbutton2.GetComponent<BeautySalonChairButton>();
		massageChairSound.loop = true;
	}
	

	private void Update()
	{
		if(!buttonScript1.on && !buttonScript2.on)
			massageChairSound.Stop();
			
	}

	private void OnSwitchOn()
	{
		massageChairSound.Play();

        AnimationHelper.SetPlaySpeed(animation, 0.0f);
        on = true;
        DispatchMessage("OnChairButton", on);
    }

    private void OnSwitchOff()
    {
        AnimationHelper.SetPlaySpeed(animation, 0.0f);
        on = false;
        DispatchMessage("OnChairButton", on);
    }

    private void OnTouchRelease(UnityInputDetectorTouch touch)
    {
        if (!on)
        {
            // Rewinds only when off, so switching on plays from the start, while switching off
            // continues from where the clip froze.
            animation.Rewind();
        }

        AnimationHelper.SetPlaySpeed(animation, 1.0f);
    }
}
