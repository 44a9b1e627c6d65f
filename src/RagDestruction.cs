/*
 * Wreck spawned by Player.ApplyDamage. Its linear velocity is reset every frame to (rforce,
 * rforce/5, 10), so an rforce of 15 gives (15,3,10). It is destroyed past z −13 during play, or at
 * once on GAMEOVER.
 */
using UnityEngine;

public class RagDestruction : MonoBehaviour {

	private static float force = 10f;
	private float rforce = 10f;
	
	// Update is called once per frame
	void Update () {
		if (LevelManager.Instance.levelstate == LevelManager.LevelStates.GAME) {
			if (transform.position.z < -13) {
				Destroy (this.gameObject);
				return;
			}
		} else if (LevelManager.Instance.levelstate == LevelManager.LevelStates.GAMEOVER) {
			Destroy (this.gameObject);
		}
		rigidbody.velocity = new Vector3(rforce,rforce/5,force);
		
	}

	public void SetVelocity(float rforce,float angular){
		this.rforce = rforce;
		rigidbody.velocity = new Vector3(rforce,0f,force);
		rigidbody.angularVelocity = new Vector3 (-angular,0f,0f);
	}
}
