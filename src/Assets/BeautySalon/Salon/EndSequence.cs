/*
 * Plays the closing scene for one animal. Start stops the animation and turns off the dedicated
 * camera. Prepare finds the sprite collection named after the animal plus "endsequence", queues
 * its textures, and shows its "animal" sprite. Show then enables the camera, plays the animation
 * and starts the particles.
 */
using UnityEngine;
using System.Collections.Generic;

public class EndSequence : MonoBehaviour {
	
	[SerializeField] private Camera camera;
	[SerializeField] private tk2dSprite animalSprite;
	[SerializeField] private List<tk2dSpriteCollectionData> animalCollections;
		
	private EndParticles endParticles;
	
	private bool prepared;
	
	void Start () {
	
		animation.Stop();
		camera.enabled = false;
		
		endParticles = GetComponentInChildren<EndParticles>();
		
	}
	
	void Update () {
	
	}
	
	public void Prepare(AnimalType animalType){
		
		tk2dTextureLoader texLoader = GetComponent<tk2dTextureLoader>();
		
		// For example, an animal type named Cat gives "catendsequence".
		string collectionName = animalType.ToString().ToLower() + "endsequence";
		tk2dSpriteCollectionData collection = animalCollections.Find(
			delegate(tk2dSpriteCollectionData c){
				return c.spriteCollectionName == collectionName;
		});
		texLoader.AddLoad(collection);
		
		int spriteId = collection.GetSpriteIdByName("animal");
		animalSprite.SwitchCollectionAndSprite(collection, spriteId);
		
		prepared = true;
	}
	
	public void Show(){
		
		if (!prepared) Debug.Log("You must call Prepare() before Show()!");
		
		camera.enabled = true;
		animation.Play();
		endParticles.Show();
		
	}
}
