using UnityEngine;

public class WashPadAnimation : MonoBehaviour
{

    private bool animationOn;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (animationOn && !animation.isPlaying)
        {
            animation.Play();
        }
    }

    public void PlayAnimation()
    {
        animationOn = true;
    }

    public void StopAnimation()
    {
        animationOn = false;
    }
}
