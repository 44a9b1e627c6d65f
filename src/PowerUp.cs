/*
 * Pooled pickup that LevelManager places with Activate. During play it slides along −z at
 * speedAcceleration with a gravity step each frame. It parks at (−120,0,0) once past
 * LevelManager.disablerPoint, when collected, or when the round ends.
 */
using UnityEngine;

public class PowerUp : MonoBehaviour {

	public CharacterController controller;
	public float speedAcceleration;
	
	private Vector3 linearVector;
	public bool isActive;
	public ParticleSystem starsystem;
	
	// Use this for initialization
	void Start () {
		Desactive ();
	}
	
	// Update is called once per frame
	void Update () {
		if (LevelManager.Instance.levelstate == LevelManager.LevelStates.GAME) {
			if (isActive) {
				starsystem.enableEmission = true;
				if (transform.position.z < LevelManager.disablerPoint ) {
					Desactive();
				} else {
				linearVector = Vector3.zero;
				
				linearVector.z -= (speedAcceleration * Time.deltaTime);
				// Gravidade:
				linearVector.y += (Physics.gravity.y * Time.deltaTime);
				controller.Move (linearVector);
				}
			}
		} else if (LevelManager.Instance.levelstate == LevelManager.LevelStates.GAMEOVER && !LevelManager.Instance.isStop) {
			Desactive ();
		}
	}

	public void Activate (Vector3 position){
		transform.position = position;
		isActive = true;
	}

	public void Desactive(){
		isActive = false;
		starsystem.enableEmission = false;
		transform.position = new Vector3 (-120,0f,0f);
	}

	public void CallDestroy(){
		Desactive ();
	}
}
