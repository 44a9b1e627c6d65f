/*
 * Moves the laser forward along its local z at laserSpeed units per second and destroys it
 * lifetime seconds after Start.
 */
using UnityEngine;

public class LaserMovement : MonoBehaviour 
{
	public float laserSpeed;
	public float lifetime;
	private Transform mytransform;

	
	void Start()
	{
		mytransform = transform;
		Destroy(gameObject, lifetime);
	}
	
	void Update()
	{
		float translation = laserSpeed * Time.deltaTime;
		mytransform.Translate(0,0,translation);
		
	}
}
