using UnityEngine;
using System.Collections.Generic;

public class WashFaceObjects
{
    /// <summary>
    /// List of sprites that is person's face dirt
    /// </summary>
    public List<tk2dSprite> faceDirts;

    /// <summary>
    /// List of collider that is used to wash person's dirt
    /// </summary>
    public List<Collider> washColliders;

    /// <summary>
    /// List of colliders that is used as water drip. If face dirt collides with this water drip, face dirt will become hidden
    /// </summary>
    public List<Collider> waterDripColliders;

}
