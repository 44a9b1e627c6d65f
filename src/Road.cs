/*
 * Scrolls the road texture and recycles 14 cactus props along the left edge at x −8.5 while the
 * level is in GAME. Props move at speedRoll·size/textureScale.y, and every roadtimer seconds a
 * free prop is sent back to z 350. LOAD and GAMEOVER clear treeInited, so the next round lays the
 * props out again.
 */
using UnityEngine;
using System.Collections.Generic;

public class Road : MonoBehaviour {

	public MeshRenderer mesh;
	public float speedRoll;
	
	public GameObject cactus;

	public List<Cactus> o_left;
	bool lefting = true;


	int index;
	float timer;
	bool hasCreated;
	float roadtimer; 

	private Vector3 position;
	private float treeSpeed;
	public float size = 243;
	private GameObject item;

	// Use this for initialization
	void Start () {

		o_left = new List<Cactus> ();
		// Works out to textureScale.y/(10·speedRoll); with speedRoll 0.5 and a scale of 5, that is
		// one prop per second.
		roadtimer = size/(speedRoll*(size/mesh.material.mainTextureScale.y))/10;

		// Scrolling then changes only this copy of the material.
		mesh.material = new Material (mesh.material);
		treeSpeed = size/mesh.material.mainTextureScale.y;
		for (index = 0;index < 14; index++) {
			// Spawned 20 apart, from z 350 down to 90; initTrees later spaces them 30 apart, from
			// 350 down to −40.
			position = new Vector3(-8.5f,-3,350-index*20);
			item = Instantiate(cactus, position,Quaternion.identity)as GameObject;
			o_left.Add(item.GetComponent<Cactus>());
		}
		
	}


	
	// Update is called once per frame
	bool treeInited = true;
	void Update () {
		if (LevelManager.Instance.levelstate == LevelManager.LevelStates.GAME) {
			initTrees();
			timer += Time.deltaTime;
			if (timer > roadtimer ) {
				Create (350f, lefting);
				timer = 0;
			}
			mesh.material.mainTextureOffset -= new Vector2 (0, speedRoll * Time.deltaTime);
			// Pulled back by a whole 10 once below −10 to keep the offset small; on a repeating
			// texture a whole-number shift looks the same.
			if (mesh.material.mainTextureOffset.y < -10f) {
				mesh.material.mainTextureOffset += new Vector2 (0, 10f);
			}
		} else if (LevelManager.Instance.levelstate == LevelManager.LevelStates.LOAD) {
			
			treeInited = false;
		} else if (LevelManager.Instance.levelstate == LevelManager.LevelStates.GAMEOVER) {
			treeInited = false;
		}
	}

	private void initTrees(){
		if (treeInited) {
			return;
		}
		Debug.Log ("initTrees");
		for (index = 0; index < o_left.Count; index++) {
			o_left [index].Activate (new Vector3(-8.5f,-3,350-index*30), speedRoll*treeSpeed);
		}
		treeInited = true;
	}
	private void Create(float zposition, bool lefting){
		hasCreated = false;
		// Takes the first inactive prop; if none is free, nothing is placed on this tick.
		for (index = 0; index < o_left.Count; index++) {
			if (!o_left [index].isActive) {
					o_left [index].Activate (new Vector3(-8.5f,-3,zposition), speedRoll*treeSpeed);
					hasCreated = true;
					break;
			}
		}
	}

	public void stopTrees(){
		Debug.Log ("stopTrees");
		for (index = 0; index < o_left.Count; index++) {
			
			o_left [index].setSpeed(0);
		}
	}
}
