using UnityEngine;

public class PartyLookColliders
{
	public Collider diamondCollider;
	public Collider earringrightCollider;
	public Collider earringleftCollider;
	public Collider glassesCollider;
	public Collider hatCollider;
	public Collider cheeckleftCollider;
	public Collider cheeckrightCollider;
	public Collider mustacheCollider;
	public Collider noseCollider;
	
}
