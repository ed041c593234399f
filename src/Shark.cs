/*
 * Moves a shark around a pivot until it is alerted, then lets physics chase a target. Start takes
 * the orbit radius from the starting distance to the pivot. While calm, Update advances an angle
 * in radians, lerps toward the matching point on the circle while bobbing 3 units up and down, and
 * faces away from its movement. Once alert gives it a target, FixedUpdate pushes the non-kinematic
 * Rigidbody toward that target with impulses, and Update only turns the shark. unalert makes the
 * body kinematic again, and the orbit resumes from wherever the shark is.
 */
using UnityEngine;

public class Shark : MonoBehaviour {
	[SerializeField] Transform pivot;
	private Vector3 pivotPos;
	private Transform transformCache;
	private float radius;
	private float angle;
	
	private bool alerted;
	private Transform target;
	
	[SerializeField] float sharkSpeed = 5f;
	[SerializeField] float sharkChaseSpeed = 5f;
	
	private Vector3 position = Vector3.zero;
	private Vector3 prevPosition = Vector3.zero;
	
	private Rigidbody rb;
	
	// Use this for initialization
	void Start () {
		rb = this.rigidbody;
		transformCache = this.transform;
		
		position = transformCache.position;
		radius = Vector3.Distance(pivot.position,transform.position);
		pivotPos = pivot.position;
		
		position.y = pivotPos.y;
	}
	
	// Update is called once per frame
	void Update () {
	
		
		if(!alerted)
		{
			prevPosition = transformCache.position;
			
			angle += Time.deltaTime * sharkSpeed;
			position.x = pivotPos.x + Mathf.Cos(angle) * radius;
			position.z = pivotPos.z + Mathf.Sin(angle) * radius;
			position.y = pivotPos.y + Mathf.Sin(angle) * 3f ;
			transformCache.position = Vector3.Lerp(transformCache.position,position,Time.deltaTime);
			
			transformCache.forward = -(transformCache.position - prevPosition);
		}
		else
		{
			transformCache.forward = Vector3.Lerp(transformCache.forward,-rb.velocity,Time.deltaTime * 6f);
		}
	}
	
	void FixedUpdate()
	{
		if(alerted)
		{
			rb.AddForce((target.position - transformCache.position).normalized * sharkChaseSpeed,ForceMode.Impulse);
			
		}
	}
	public void alert(Transform targetVehicle)
	{
		DB.Log(DB.Sonny,"SHARK ALERTERD.  Target is: "+targetVehicle.name);
		rb.isKinematic = false;
		rb.WakeUp();
		target = targetVehicle;
		alerted = true;
	}
	public void unalert()
	{
		alerted = false;
		rb.isKinematic = true;
		rb.Sleep();
	}
}
