using UnityEngine;

public class ConstantRotate : MonoBehaviour
{
    /// The axis to rotate around
    public RotatingAxis axis = RotatingAxis.Z;

    /// Speed of rotation
    public float speed = 1.0f;

	// Use this for initialization
	void Start ()
	{
	}

	// Update is called once per frame
	void Update ()
	{
        var rot = this.speed * Time.deltaTime;
		transform.Rotate((this.axis.Equals(RotatingAxis.X)) ? rot : 0f, 
		                 (this.axis.Equals(RotatingAxis.Y)) ? rot : 0f, 
		                 (this.axis.Equals(RotatingAxis.Z)) ? rot : 0f);
	}

    /// An enum describing a rotation axis.
    public enum RotatingAxis
    {
        X, Y, Z
    }
}
