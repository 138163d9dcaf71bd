/*
 * Grows scaleObject to maxScale on x and y while it is touched and tweens it back to unit scale on
 * release, over scaleSpeed seconds.
 */
using UnityEngine;

[RequireComponent(typeof(UnityInputDetectorBehaviour))]
public class ScaleOnTouch : MonoBehaviour
{

    private const string TweenName = "scaleontouch";
    public GameObject scaleObject;
    private bool isTouched;

    public float maxScale = 1f;
    public float scaleSpeed = 1f;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTouch(UnityInputDetectorTouch touch)
    {
        isTouched = true;

        // Stops any running tween with this name so the grow and shrink tweens never run at the
        // same time.
        iTween.StopByName(TweenName);
        ScaleBigger(true);
    }

    void OnTouchReleaseAnywhere(UnityInputDetectorTouch touch)
    {
        // A release is reported anywhere on screen, so it only matters after a touch on this
        // object.
        if (!isTouched) return;

        isTouched = false;

        iTween.StopByName(TweenName);
        ScaleBigger(false);

    }

    private void ScaleBigger(bool makeBigger)
    {
        Debug.Log(scaleObject);
        if (scaleObject == null) return;

        iTweenParams p = new iTweenParams();
        p.easeType = iTween.EaseType.easeOutQuint;
        p.time = scaleSpeed;
        p.name = TweenName;
        p.scale = makeBigger ? new Vector3(maxScale, maxScale, 1) : Vector3.one;
        iTween.ScaleTo(scaleObject, p.ToHash());
    }
}
