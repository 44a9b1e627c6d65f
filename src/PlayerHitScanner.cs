/*
 * Trigger relay on the player that sorts contacts by tag: an enemy crashes the car, while a coin,
 * sack or ammo pickup adds its reward and returns the pickup to its pool.
 */
using UnityEngine;

public class PlayerHitScanner : MonoBehaviour {

	public Player player;
	
	void OnTriggerEnter(Collider collider) {
		
		if(collider.gameObject.tag == "Enemy"){
			player.ApplyDamage();

			Debug.Log("Collider");
		}else if (collider.gameObject.tag == "Coin"){
			player.AddCoin();
			// The tagged collider sits on a child, so the PowerUp is read from its parent.
			collider.transform.parent.GetComponent<PowerUp>().CallDestroy();
		}else  if (collider.gameObject.tag == "Sack"){
			player.AddSack();
			collider.transform.parent.GetComponent<PowerUp>().CallDestroy();
		}else if (collider.gameObject.tag == "Ammo"){
			player.AddAmmo();
			collider.transform.parent.GetComponent<PowerUp>().CallDestroy();
		}
		
		
	}
}
