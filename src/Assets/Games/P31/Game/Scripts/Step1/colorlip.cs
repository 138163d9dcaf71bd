using UnityEngine;

public class colorlip : MonoBehaviour {

	public enum LipColor
	{
		Red,Violet,Pink
	}
	
	public LipColor lipColor;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void setSprite(bool show)
	{
		transform.FindChild("Sprite").renderer.enabled = show;
		
	}
	
	public void Smile()
	{
		transform.GetComponentInChildren<tk2dAnimatedSprite>().Play();
	}
}
