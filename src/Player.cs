/*
 * Drives the player car while the level is in GAME and the car is active. It steers sideways from
 * the accelerometer or left/right input, applies gravity, tilts the body, spins the wheels, and
 * fires lasers from touches on the UI object named Ammo. PlayerHitScanner calls the pickup and
 * crash handlers; a crash spawns a wreck and starts LevelManager.CallGameEnd. LevelManager calls
 * Activate at round start, and Deactivate parks the car off screen rather than disabling it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Player : MonoBehaviour , IPointerDownHandler, IPointerEnterHandler {

	private static Player instance;
	public CharacterController controller;
	public GameObject[] F_Wheels= new GameObject[4];
	public AudioSource motor_sound;
	public GameObject laser;
	public GameObject RagCar;

	public float wheelAcceleration = 10f;
	public float torqueAcceleration = 32f;
	private Vector3 linearVector;
	/// <summary>
	/// Unity forbids reading Time.time in a field initialiser; the value is set in Update on the
	/// first frame.
	/// </summary>
	private float resetTimer;

	public float maxrotor = 10f;
	public float limit = 4.5f;

	private bool Working;

	public int Coins;
	public int Ammo;
	
	private int shotsFired;
	public int bulletsLeft;
	public int bulletsperClip = 25;
	public AudioClip coinPickupSound;

	public static Player Instance{
		get{
			return instance;
		}
	}
	
	// Use this for initialization
	void Awake(){
		instance = this;
	}
	void Start () {
		Coins = 0;
		Ammo += bulletsperClip;
		bulletsperClip = 25;
	}
	
	// Update is called once per frame
	void Update () {
		if (LevelManager.Instance.levelstate == LevelManager.LevelStates.GAME && Working) {
			PlayCarSound();

			// Rebuilt each frame, so gravity moves the car down by just g·Δt per frame instead of
			// building up a fall speed.
			linearVector = Vector3.zero;
			// Movimentação de Rolimã
			if (InputManager.Instance.GetAccelerometer() != 0f) {
				// A nonzero accelerometer reading wins over the keys and scales the step by its
				// value.
				linearVector.x = torqueAcceleration * InputManager.Instance.GetAccelerometer() * Time.deltaTime;
			}else if(InputManager.Instance.GetRightPressed()){
				linearVector.x += torqueAcceleration * Time.deltaTime;
			}else if(InputManager.Instance.GetLeftPressed()){
				linearVector.x -= torqueAcceleration * Time.deltaTime;
			}
			// Shots are capped at 10 per 3-second window; the window restarts whenever Time.time
			// passes resetTimer.
			if(Time.time > resetTimer){
				shotsFired = 0;
				resetTimer = Time.time + 3;
			}			
			if (Input.touchCount > 0){
				if (Input.GetTouch (0).phase == TouchPhase.Began){
					
					// Fires only on a new touch over the UI element named Ammo, while under the
					// window cap and with bullets left; the laser starts at the car's front face.
					if (EventSystem.current.IsPointerOverGameObject (Input.GetTouch (0).fingerId) && EventSystem.current.currentSelectedGameObject != null && EventSystem.current.currentSelectedGameObject.name == "Ammo" && shotsFired < 10 && bulletsperClip>0) {
						Vector3 temp = new Vector3 (transform.position.x,transform.position.y,transform.position.z + transform.localScale.z/2);
						Instantiate (laser, temp,Quaternion.identity);
						shotsFired++;
						bulletsperClip--;
						bulletsLeft = bulletsperClip;
					}
				}
			}

			// Ammo mirrors bulletsLeft every frame, which overwrites whatever Start added to it.
			Ammo = bulletsLeft;

			// verificação de limite
			if (linearVector.x > 0f) {
				// Past ±limit only outward movement is cancelled, so the car can still steer back
				// toward the middle.
				if (transform.position.x > limit) {
					linearVector.x = 0f;
				}
			}
			if (linearVector.x < 0f) {
				if (transform.position.x < -limit) {
					linearVector.x = 0f;
				}
			}
			// Gravidade:
			linearVector.y += (Physics.gravity.y * Time.deltaTime);
			// Dividing out torqueAcceleration·Δt leaves the input itself. With maxrotor 10, keys
			// tilt the car ±10 degrees, an accelerometer reading of 0.5 tilts it 5, and a move
			// blocked at the edge tilts it 0.
			transform.localRotation = Quaternion.Euler (0, 0, maxrotor * linearVector.x / (torqueAcceleration * Time.deltaTime));
			foreach (GameObject p in F_Wheels)
			{
				p.transform.Rotate((wheelAcceleration * 100) * Time.deltaTime, 0f, 0f, Space.Self);
			}
			controller.Move (linearVector);

		} else if (LevelManager.Instance.levelstate == LevelManager.LevelStates.GAMEOVER) {
			StopCarSound();
			// After Return sets isStop, the car stays in place so the round can resume.
			if(!LevelManager.Instance.isStop){
				Deactivate ();
			}
		}
	}

	public void ApplyDamage(){
		GameObject temp = Instantiate(RagCar,transform.position + new Vector3(0,0.3f,0),transform.rotation) as GameObject;
		RagDestruction ragtemp = temp.GetComponent<RagDestruction>();

		if (Instance.transform.position.x > this.transform.position.x) {
			ragtemp.SetVelocity(-15f,5f);
		}else{
			ragtemp.SetVelocity(15f,-5f);
		}
		// The coroutine runs on this component; Deactivate only moves the object, so the
		// one-second wait in CallGameEnd still finishes.
		StartCoroutine (LevelManager.Instance.CallGameEnd());
		Deactivate ();
	}

	public void AddCoin(){
		// Each coin gives 25 points and also 10 bullets through AddAmmo.
		Coins+= 25;
		AudioSource.PlayClipAtPoint(coinPickupSound, Vector3.zero);
		AddAmmo ();
	}
	public void AddSack(){
		Coins += 100;
	}
	public void AddAmmo(){
		// Clip and total are set to the same new count: with 20 left, both become 30.
		bulletsLeft += 10;
		Ammo = bulletsLeft;
		bulletsperClip = Ammo;
	}
	public void AddExpCoin(){
		Coins += 15;
	}
	public void PlayCarSound(){
		if(Preferences.Instance.musicEnabled && !motor_sound.isPlaying){
			motor_sound.Play();
		}
	
	}
	public void StopCarSound(){
		motor_sound.Stop();
	}
	public void Activate(){
		// Resets score and clip for a new round and places the car at (0,-2,-6).
		Coins = 0;
		bulletsperClip = 25;
		bulletsLeft = bulletsperClip;
		transform.position = new Vector3 (0,-2f,-6f);
		Working = true;
	}
	public void Deactivate(){
		transform.position = new Vector3 (100f,0f,0f);
		Working = false;
	}
	public void Fire(){

	}
	public void OnPointerDown(PointerEventData data) {
		print("touches");
	}
	
	public void OnPointerEnter(PointerEventData data) {
		print(string.Format("{0} entered!", transform.name));
	}
}
