/*
 * Rolls a ball from input: Update pushes the Rigidbody along the Horizontal and Vertical input
 * axes, and LateUpdate spins the transform to match how far it moved. Start must run first so the
 * circumference and starting position exist.
 */
using System;

[Serializable]
[UnityEngine.RequireComponent(typeof(UnityEngine.Rigidbody))]
public class RollABall : UnityEngine.MonoBehaviour
{
    public UnityEngine.Vector3 tilt;
    public float speed;
    
    private float circ;
    private UnityEngine.Vector3 previousPosition;

    public RollABall()
    {
        // Default value when nothing is specified in the Inspector
        tilt = UnityEngine.Vector3.zero;
    }

    public virtual void Start()
    {
        // Uses the collider's x half-extent as the radius, so an extent of 0.5 gives a
        // circumference of about 3.14.
        this.circ = 2f * UnityEngine.Mathf.PI * this.collider.bounds.extents.x;
        this.previousPosition = this.transform.position;
    }
    
    // Update is called once per frame
    public virtual void Update()
    {
        this.tilt.x = UnityEngine.Input.GetAxis("Horizontal");
        this.tilt.z = UnityEngine.Input.GetAxis("Vertical");
        this.rigidbody.AddForce(this.tilt * this.speed * UnityEngine.Time.deltaTime);
    }
    
    public virtual void LateUpdate()
    {
        UnityEngine.Vector3 vector = this.transform.position - this.previousPosition;
        // Swapping to (z, 0, -x) turns ground-plane motion into rotation about the perpendicular
        // horizontal axis.
        vector = new UnityEngine.Vector3(vector.z, 0f, -vector.x);
        // Moving one full circumference along z rotates 360 degrees about x.
        this.transform.Rotate(vector / this.circ * 360f, UnityEngine.Space.World);
        this.previousPosition = this.transform.position;
    }
    public virtual void Main()
    {
    }

}
