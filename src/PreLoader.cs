/*
 * Stretches the banner one pixel past each screen edge, then loads scene index 1 after bannerTime
 * seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class PreLoader : MonoBehaviour {

	private float timer;

	public float bannerTime = 0.5f;

	public GUITexture banner;

	void Awake(){
		banner.pixelInset = new  Rect(-1,-1,Screen.width+2,Screen.height+2);
		timer = 0;  
	}

	// Update is called once per frame
	void Update () {
			timer += Time.deltaTime;
			if(timer>bannerTime){
				Application.LoadLevel(1);
			}
	}
}
