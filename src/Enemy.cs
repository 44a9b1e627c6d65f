/*
 * Drives a pooled enemy car. While the level is in GAME state it moves toward negative z through
 * its CharacterController with gravity applied, and it spins its wheels in proportion to speed.
 * Activate places it and ties wheel spin to speed, blast stops it and credits the player, and init
 * moves it back to a given z. Deactivate only clears isActive and leaves the car where it is.
 */
using UnityEngine;

public class Enemy : MonoBehaviour 
{
    public CharacterController controller;

    public float speedAcceleration;
    private Vector3 linearVector;
    public bool isActive;

    public GameObject[] F_Wheels = new GameObject[4];

    public float wheelAcceleration = 10.0f;

    // Use this for initialization
    void Start () 
    {
        // Wheel spin is -8 times speed, so a speed of 30 gives -240, and Update then rotates each
        // wheel by -24000 degrees per second times deltaTime.
        wheelAcceleration = -speedAcceleration * 8.0f;
        transform.Rotate(0.0f, 180.0f, 0.0f);
        Deactivate();
    }

    // Update is called once per frame
    void Update () 
    {
        if(LevelManager.Instance.levelstate == LevelManager.LevelStates.GAME)
        {
            if(transform.position.z < LevelManager.disablerPoint)
            {
                Deactivate();
                return;
            }

            linearVector = Vector3.zero;
            linearVector.z -= speedAcceleration * Time.deltaTime;
            linearVector.y += Physics.gravity.y * Time.deltaTime;

            controller.Move(linearVector);

            foreach(GameObject wheel in F_Wheels)
            {
                if(wheel)
                {
                    wheel.transform.Rotate(wheelAcceleration * 100.0f * Time.deltaTime, 0.0f, 0.0f, Space.Self);
                }
            }
        }
        else if(LevelManager.Instance.levelstate == LevelManager.LevelStates.GAMEOVER
        && LevelManager.Instance.isStop == false)
        {
            Deactivate();
        }
    }

    public void Activate(Vector3 position, float speed)
    {
        transform.position = position;
        speedAcceleration = speed;
        wheelAcceleration = -speedAcceleration * 8.0f;
        isActive = true;
    }


    public void Deactivate()
    {
        isActive = false;
    }
    public void blast()
    {
		if(LevelManager.Instance.levelstate == LevelManager.LevelStates.GAME)
		{
			CallDestroy();
			Deactivate();
			Player.Instance.AddExpCoin();
		}
    }
    public void CallDestroy()
    {
        wheelAcceleration = 0;
        speedAcceleration = 0;
    }

    public void stopCars()
    {
        // Negating the speed makes the car move toward positive z, and init restores the positive
        // value with Mathf.Abs.
        speedAcceleration = -speedAcceleration;
    }

    public void init(float zpos)
    {
        Vector3 position = transform.position;

        // Puts the car back at z = zpos, keeping its x and y.
        position.Set(position.x, position.y, zpos);
        transform.position = position;
        speedAcceleration = Mathf.Abs(speedAcceleration);
    }
}
