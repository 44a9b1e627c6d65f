/*
 * Runs a round of play. It builds pools of enemies and pickups up front, and it steps its own
 * LOAD, GAME and GAMEOVER states only while Main is in GAME. During play it spawns waves on a
 * timer: each wave picks a CallArray pattern and reuses inactive pooled objects at the pattern's x
 * positions, at spawndistance on z. A pool grows only when no object in it is free. Enemy speed
 * and the wave interval both change with the natural log of the player's coins, and Player,
 * PowerUp, Road and RagDestruction read levelstate each frame to reset or hide themselves.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelManager : MonoBehaviour {

	public bool isStop;

	public const float EulerNumber = 2.7182817f;
	private static LevelManager instance;

	/// <summary>
	/// Z below which a moving PowerUp parks itself off screen.
	/// </summary>
	public static int disablerPoint = -23;
	
	public enum LevelStates{LOAD, GAME, GAMEOVER};
	public LevelStates levelstate;

	public enum LevelMode {NORMAL};
	public LevelMode levelmode;

	public GameObject player;
	public GameObject[] enemys;
	public GameObject add_clock;
	public GameObject add_coin;
	public GameObject add_sack;
	public GameObject add_ammo;
	public CallArray[] callArray;
	public float spawndistance = 40f;
	public float spawntimed,spawntimer;

	int randomarray,randomenemy;
	int lastarray,lastenemy;
	int addcall;
	int addon;
	/// <summary>
	/// index, i and hasCreated are fields shared by the spawn methods; createCars keeps i for its
	/// pattern loop and calls CallAddOn, which uses only index, so the two loops do not clash.
	/// </summary>
	int i;
	int index;
	
	private Vector3 position;

	private float R_angularGrow;
	private float R_constGrow = 5f;
	private float R_primarySpeed = 250f;
	private float R_speed;

	private bool hasCreated;

	private Player mplayer;
	private List<Enemy> enemies;
	private List<PowerUp> coins;
	private List<PowerUp> sacks;
	private List<PowerUp> ammo;
	private int enemieslast;
	private int coinslast;
	private int clockslast;
	private int sackslast;
	private int ammolast;


	public static LevelManager Instance{
		get{
			return instance;
		}
	}

	/// <summary>
	/// Builds every pool before any Update runs. The player is created and parked off screen. 19
	/// enemies cycle through the enemys prefabs in order (with 4 prefabs: 0,1,2,3,0,...). 3 coins,
	/// 2 sacks and 2 ammo pickups start at (50,0,0).
	/// </summary>
	void Awake(){
		addon =0; 
		addcall = 0;
		instance = this;
		position = new Vector3 (50,0,0);
		enemies = new List<Enemy> ();
		coins = new List<PowerUp> ();
		sacks = new List<PowerUp> ();
		ammo = new List<PowerUp> ();

		GameObject go = Instantiate (player,new Vector3(0,-3f,-6),Quaternion.identity) as GameObject;
		mplayer = go.GetComponent<Player> ();
		mplayer.Deactivate ();
		
		randomenemy = 0;
		for (int x = 0; x < 19; x++) {
			GameObject temp = Instantiate (enemys [randomenemy], position, Quaternion.identity) as GameObject;
			enemies.Add (temp.GetComponent<Enemy> ());
			randomenemy++;
			if (randomenemy == enemys.Length) {
				randomenemy = 0;
			}
		}
		for (index = 0; index < 3; index++) {
			GameObject temp = Instantiate (add_coin, position, Quaternion.identity) as GameObject;
			coins.Add (temp.GetComponent<PowerUp> ());
		}
		for (index = 0; index < 2; index++) {
			GameObject temp = Instantiate (add_sack, position, Quaternion.identity) as GameObject;
			sacks.Add (temp.GetComponent<PowerUp> ());
		}
		for (index = 0; index < 2; index++) {
			GameObject temp = Instantiate (add_ammo, position, Quaternion.identity) as GameObject;
			ammo.Add (temp.GetComponent<PowerUp> ());
		}
	}
	// Use this for initialization
	void Start () {
		levelstate = LevelStates.LOAD;
	}
	
	// Update is called once per frame
	void Update () {
		// Level states only advance while Main is in GAME. After CallGameEnd sets Main to
		// GAMEOVER, levelstate stays GAMEOVER until play starts again, then passes through LOAD
		// back to GAME.
		if (Main.Instance.mainstate == Main.MainStates.GAME) {
			if (levelstate == LevelStates.LOAD) {
				spawntimed = 0;
				levelstate = LevelStates.GAME;
				// isStop is set by Return; this path skips Player.Activate and initCars, so the
				// player keeps the coins, ammo and position it had.
				if (isStop) {
					isStop = false;
					return;
				}
				// The first wave comes 2 seconds into the round; createCars then sets a shorter
				// interval.
				spawntimer = 2f;
				mplayer.Activate();
				initCars();
			} else if (levelstate == LevelStates.GAME) {
				
				CalculeSpeeds ();
				spawntimed +=Time.deltaTime;
				if(spawntimed >= spawntimer){
					createCars();
					spawntimed = 0;
				}
			} else if (levelstate == LevelStates.GAMEOVER) {
				
				levelstate = LevelStates.LOAD;
			}
		}
	}

	/// <summary>
	/// Only every third call spawns anything. Eight coins push addon to 8, which yields ammo and
	/// moves it to 9; three more coins push it to 12, which yields a sack and resets addon to 0.
	/// </summary>
	public void CallAddOn(Vector3 position){
		// Counts calls, not spawns: only the third call spawns a pickup, and then addcall resets.
		addcall++;
		if (addcall >= 3) {
		if(addon >= 12){
			hasCreated = false;
			for(index = 0; index < sacks.Count;index++){
				if(!sacks[index].isActive){
					// The slot used last is skipped even when free. With 2 sacks and sackslast at
					// its default 0, the first sack comes from index 1. If only the last-used slot
					// is free, a new instance is made and the pool grows.
					if(sackslast != index){
						sacks[index].Activate(position);
						hasCreated = true;
						sackslast = index;
						break;
					}
				}
			}
			if(!hasCreated){
					GameObject temp = Instantiate (add_sack, position, Quaternion.identity) as GameObject;
					sacks.Add (temp.GetComponent<PowerUp> ());
					index = sacks.Count-1;
					sacks [index].Activate (position);
			}
			addon = 0;
		}else if(addon == 8){
			hasCreated = false;
			for(index = 0; index < ammo.Count;index++){
				if(!ammo[index].isActive){
					if(ammolast != index){
						ammo[index].Activate(position);
						hasCreated = true;
						ammolast = index;
						break;
					}
				}
			}
			if(!hasCreated){
				GameObject temp = Instantiate (add_ammo, position, Quaternion.identity) as GameObject;
				ammo.Add (temp.GetComponent<PowerUp> ());
				index = ammo.Count-1;
				ammo [index].Activate (position);
			}
			addon++;
		}else{
			hasCreated = false;
			for(index = 0; index < coins.Count;index++){
				if(!coins[index].isActive){
					if(coinslast != index){
						coins[index].Activate(position);
						hasCreated = true;
						coinslast = index;
						break;
					}
				}
			}
			if(!hasCreated){
				GameObject temp = Instantiate (add_coin, position, Quaternion.identity) as GameObject;
				coins.Add (temp.GetComponent<PowerUp> ());
				index = coins.Count-1;
				coins [index].Activate(position);
			}
			addon++;
		}
		addcall = 0;
		}
	} 
	public void createCars(){
		// Random.Range over ints excludes the upper bound. A repeat of the previous pattern is
		// bumped to the next index, wrapping to 0, so with two or more patterns no two waves in a
		// row share one.
		randomarray = Random.Range (0,callArray.Length);
		if (randomarray == lastarray) {
			randomarray++;
			if(randomarray == callArray.Length){
				randomarray = 0;
			}
		}
		lastarray = randomarray;
		
		if (callArray [randomarray].enemy_position.Length > 0) {
			for (i = 0; i < callArray [randomarray].enemy_position.Length; i++) {
				randomenemy = Random.Range (0, enemys.Length);
				if (randomenemy == lastenemy) {
					randomenemy++;
					if (randomenemy == enemys.Length) {
						randomenemy = 0;
					}
				}
				lastenemy = randomenemy;
				hasCreated = false;
				// Speed is (32 + 3·ln(1 + coins/50)) times a random factor between 1 and 1.25. At
				// 0 coins that gives 32 to 40. Near 86 coins, where 1 + 86/50 ≈ e, the base is 35.
				R_speed = (32 + 3*Mathf.Log (1+Player.Instance.Coins/50f, EulerNumber))*Random.Range (1f,1.25f);
				position = new Vector3 (callArray [randomarray].enemy_position [i], 0, spawndistance);
				// Reuses the first inactive enemy whatever its prefab; randomenemy only chooses
				// the prefab when the pool has to grow.
				for(index = 0; index < enemies.Count;index++){
					if(!enemies[index].isActive){
						enemies[index].Activate(position,R_speed);
						hasCreated = true;
						break;
					}
				} 
				if(!hasCreated){
					GameObject temp = Instantiate (enemys[randomenemy],position, Quaternion.identity) as GameObject;
					enemies.Add (temp.GetComponent<Enemy>());
					index = enemies.Count-1;
					enemies[index].Activate(position,R_speed);
				}
				// Interval is 0.8 − 0.15·ln(1 + coins/50): 0.8 s at 0 coins, about 0.65 s near 86
				// coins. Only patterns that hold enemies recompute it.
				spawntimer = 0.8f- 0.15f*Mathf.Log (1+Player.Instance.Coins/50f, EulerNumber);
				
			}
		}
		if (callArray [randomarray].addcall_position.Length > 0) {
			for (i = 0; i < callArray [randomarray].addcall_position.Length; i++) {
				CallAddOn(new Vector3(callArray [randomarray].addcall_position [i], 0, spawndistance));
			}
		}
			
	}
	
	/// <summary>
	/// Started as a coroutine by Player.ApplyDamage. The score is stored and saved and the cars are
	/// stopped at once; the switch to GAMEOVER waits one second.
	/// </summary>
	public IEnumerator CallGameEnd(){
		Preferences.Instance.InsertScore (Player.Instance.Coins);
		Preferences.Instance.SaveConfigs ();
		StopAllCars ();
		yield return new WaitForSeconds (1f);
		Main.Instance.mainstate = Main.MainStates.GAMEOVER;
		Main.Instance.CallAdFullScreen(true);
		levelstate = LevelStates.GAMEOVER;
		ShowAd ();
	}

	public void StopAllCars(){
		foreach (Enemy x in enemies) {
			x.stopCars();
		}
	}
	public void initCars(){
		foreach (Enemy x in enemies) {
			x.init(350f);
		}
	}
	/// <summary>
	/// Leaves for the menu without ending the round. isStop stops Player and PowerUp from hiding on
	/// GAMEOVER, and it makes the next LOAD skip the restart.
	/// </summary>
	public void Return()
	{
		Main.Instance.mainstate = Main.MainStates.MENU;
		isStop = true;
		levelstate = LevelStates.GAMEOVER;
		AdsControl.Instance.showAds ();
	}

	/// <summary>
	/// Counts game overs in PlayerPrefs under the GameOver key, which Main.ShowAd also uses. A
	/// missing key reads as 0; the counter then goes 1, 2, and on the third call an ad shows and
	/// the counter resets.
	/// </summary>
	private void ShowAd(){
		int adCounter = PlayerPrefs.GetInt("GameOver");
		
		if(adCounter < 2){
			adCounter++;
		}else{
			adCounter = 0;
			Debug.Log ("show ads");
			AdsControl.Instance.showAds ();
		}
		
		PlayerPrefs.SetInt("GameOver",adCounter);
		
	}
	
	private void Reportscorecallback(bool success){
		
	}

	/// <summary>
	/// Road speed is 250 + 5·ln(1 + R_angularGrow), which is 250 while R_angularGrow is 0, and it
	/// is pushed to RoadController every frame of play. createCars overwrites R_speed for enemy
	/// speed.
	/// </summary>
	private void CalculeSpeeds(){
		R_speed = R_primarySpeed + R_constGrow*Mathf.Log (1+ R_angularGrow,EulerNumber);
		
		
		RoadController.SetSpeed (R_speed);
	}
}
