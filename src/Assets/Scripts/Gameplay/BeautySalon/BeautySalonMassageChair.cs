/*
 * Plays the massage chair animation while its button reports on and stops it when the button
 * reports off. On switch-on, the current occupant, if any, plays its smile animation with the
 * first flag set. The listener is registered with the button in Start.
 */
using UnityEngine;

public class BeautySalonMassageChair : MonoBehaviour
{
    [SerializeField]
    private BeautySalonChairButton button;

    private BeautySalonChair chairControl;

    private void Awake()
    {
        animation.Stop();
    }

    private void Start()
    {
        chairControl = GetComponent<BeautySalonChair>();

        button.AddEventListener(gameObject);
    }

    private void OnChairButton(bool on)
    {
        if (on)
        {
            if (chairControl.GetOccupant() != null)
            {
                chairControl.GetOccupant().GetComponent<BeautySalonAnimalGraphics>().PlaySmileAnimation(true, false);
            }
            animation.Play();
        }
        else
        {
            animation.Stop();
        }
    }

    private void Update()
    {

    }
}
