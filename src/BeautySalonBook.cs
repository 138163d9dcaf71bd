/*
 * Lets the player drag a magazine onto a salon animal. Dropped on one, it switches to its open
 * sprite, tweens to the animal's book point and becomes its child. Dropped elsewhere, it tweens
 * back to the position it had at Start. An animal holds one book at a time, so dropping a second
 * book sends the first one home.
 */
using UnityEngine;

public class BeautySalonBook : MonoBehaviour
{
    private bool canPickup = true;
    private Vector3 origWorldPosition;
    private tk2dSprite sprite;

    private string baseSpriteName;

    private BeautySalonAnimal owner;
    private Drag drag;

    public AudioSource pickupMagazineSound;

    private void Start()
    {
        this.origWorldPosition = this.transform.position;
        this.sprite = this.transform.Find("Sprite").GetComponent<tk2dSprite>();
        // The starting sprite's name is kept so the closed sprite and its "open" variant can be
        // found by name.
        this.baseSpriteName = this.sprite.collection.spriteDefinitions[this.sprite.spriteId].name;

        this.drag = this.GetComponent<Drag>();
    }

    private void OnReleaseOutsideAnimal()
    {
        iTween.Stop(this.gameObject);
        iTweenParams parms = new iTweenParams();
        parms.position = this.origWorldPosition;
        parms.time = 0.8f;
        parms.easeType = iTween.EaseType.easeOutCubic;

        parms.onCompleteTarget = this.gameObject;
        parms.onComplete = "OnReturned";

        iTween.MoveTo(this.gameObject, parms.ToHash());
    }

    private void OnReturned()
    {
        this.canPickup = true;
    }

    private void OnDragStart()
    {
        // canPickup stays false until the book settles at an animal or back at its start.
        this.canPickup = false;

        if (this.owner != null)
        {
            this.transform.parent = null;
            this.sprite.spriteId = this.sprite.collection.GetSpriteIdByName(this.baseSpriteName);

            this.owner.SetOwnedBook(null);
            this.owner = null;
        }
    }

    private void OnReleaseOverAnimal(BeautySalonAnimal animal)
    {
        if (!pickupMagazineSound.isPlaying)
            pickupMagazineSound.Play();
        
        // Check if the animal already has a book
        BeautySalonBook ownerBook = animal.GetOwnedBook();
        // The animal keeps only one book, so its current book is detached and sent back to its
        // start.
        if (ownerBook != null)
        {
            ownerBook.OnLeaveAnimal(animal);
            ownerBook.OnReleaseOutsideAnimal();
        }

        this.owner = animal;
        animal.SetOwnedBook(this);

        this.drag.StopDragging();
        // The open sprite is named as the base name plus "open".
        this.sprite.spriteId = this.sprite.collection.GetSpriteIdByName(this.baseSpriteName + "open");

        iTweenParams parms = new iTweenParams();
        parms.position = this.owner.GetBookPoint().position;
        parms.time = 0.8f;
        parms.easeType = iTween.EaseType.easeOutCubic;

        parms.onComplete = "OnTweenComplete";
        parms.onCompleteTarget = this.gameObject;

        iTween.MoveTo(this.gameObject, parms.ToHash());
        
    }

    private void OnTweenComplete()
    {
        // Parenting to the book point makes the book follow the animal.
        this.transform.parent = this.owner.GetBookPoint();
        this.transform.localPosition = Vector3.zero;
        this.transform.rotation = Quaternion.identity;

        this.canPickup = true;
    }

    /// <summary>
    /// Does nothing if the animal now holds a different book.
    /// </summary>
    private void OnLeaveAnimal(BeautySalonAnimal animal)
    {
        if (animal.GetOwnedBook() == this)
        {
            this.owner = null;
            this.transform.parent = null;
            this.sprite.spriteId = this.sprite.collection.GetSpriteIdByName(this.baseSpriteName);

            animal.SetOwnedBook(null);
        }
    }
}
