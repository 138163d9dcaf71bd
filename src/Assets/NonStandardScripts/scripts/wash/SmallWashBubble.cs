using UnityEngine;

public class SmallWashBubble : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    public void PlayAppearAnimation()
    {
        animation.Play();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void DestroySelf()
    {
        Destroy(gameObject);
    }
}
