using UnityEngine;

public class GelBehaviour : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    public void Disappear()
    {
        animation.Play("geldisappear");
    }

    void DestroySelf()
    {
        Destroy(gameObject);
    }
}
