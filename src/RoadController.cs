using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the road speed that LevelManager sets and sends pooled lampposts along the right edge at
/// that speed.
/// </summary>
public class RoadController : MonoBehaviour {

	public GameObject lamppost;
	public float spacing = 30;

	private static float speed;
	private List<Lamppost> o_right;
	int index;
	float timer;

	public static void SetSpeed(float speed){
		RoadController.speed = speed;
	}

	// Use this for initialization
	void Start () {
		o_right = new List<Lamppost> ();
		for (index = 0; index < 14; index++) {
			GameObject item = Instantiate(lamppost, new Vector3(-120,0,0), Quaternion.identity) as GameObject;
			o_right.Add(item.GetComponent<Lamppost>());
		}
	}

	// Update is called once per frame
	void Update () {
		if (LevelManager.Instance.levelstate == LevelManager.LevelStates.GAME) {
			timer += Time.deltaTime;
			// One post every spacing units of road; the pool never grows.
			if (timer > spacing/speed) {
				Create (350f);
				timer = 0;
			}
		}
	}

	private void Create(float zposition){
		for (index = 0; index < o_right.Count; index++) {
			if (!o_right [index].isActive) {
				o_right [index].Activate (new Vector3(8.5f,-3,zposition), speed);
				break;
			}
		}
	}
}
