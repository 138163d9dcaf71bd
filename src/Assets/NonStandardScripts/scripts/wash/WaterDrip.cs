/*
 * Animates a water drop whose fall starts after a random delay and reports each finished fall to
 * its listeners.
 */
using UnityEngine;

public class WaterDrip : DispatchingMonoBehaviour
{

    private GameObject sprite;
    public int layer = 2;
    // Use this for initialization
    void Start()
    {
        sprite = transform.Find("sprite").gameObject;

        // Holds the clip frozen at its start with speed zero; PlayAnimation later shows the sprite
        // and sets speed 1, so drops start falling between 0.1 and 1.5 seconds apart.
        AnimationHelper.SetToPercentageAndPlay(animation, 0);
        AnimationHelper.SetPlaySpeed(animation, 0);
        Invoke("PlayAnimation", Random.Range(.1f, 1.5f));

        sprite.layer = layer;
    }

    // Update is called once per frame
    void Update()
    {

    }

    void PlayAnimation()
    {

        sprite.renderer.enabled = true;
        AnimationHelper.SetPlaySpeed(animation, 1f);
    }

    public void PlayDisappearAnimation()
    {
        animation.Stop();
        animation.Play("waterdripdisappear");
    }

    public void PauseAnimation()
    {
        animation.Stop();
    }

    void OnDropAnimationFinished()
    {
        DispatchMessage("OnWaterDropAnimationFinished", this);
    }
}
