/*
 * Destroys the linked laser's whole game object when its trigger meets an object tagged Enemy.
 */
using UnityEngine;

public class LaserHitScanner : MonoBehaviour
{
    public LaserMovement laser;
	void OnTriggerEnter(Collider hit)
	{
		if(hit.gameObject.tag == "Enemy")
		{
			Destroy(laser.gameObject);
		}
	}
}
