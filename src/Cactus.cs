/*
 * Moves a pooled cactus toward negative z while the level is in GAME state. Once it passes
 * LevelManager.disablerPoint, or the level reaches GAMEOVER, it is parked off to the side at x =
 * -120. Activate places it and sets its speed, and isActive tells callers whether it is in use.
 */
using UnityEngine;

public class Cactus : MonoBehaviour 
{
    private float speedAcceleration;
    private Vector3 linearVector;
    public bool isActive;

    // Use this for initialization
    void Start () 
    {
        speedAcceleration = 243.0f;
    }

    // Update is called once per frame
    void Update () 
    {
        if(LevelManager.Instance.levelstate == LevelManager.LevelStates.GAME)
        {
            if(transform.position.z < LevelManager.disablerPoint)
            {
                Desactive();
                return;
            }
    
            linearVector = Vector3.zero;
            // Speed is in units per second, so at 243 and 60 fps a frame moves the cactus about
            // 4.05 units.
            linearVector.z -= speedAcceleration * Time.deltaTime;
    
            transform.position += linearVector;
        }
        else if(LevelManager.Instance.levelstate == LevelManager.LevelStates.GAMEOVER)
        {
            Desactive();
        }
    }

    public void Activate(Vector3 position, float speedAcceleration)
    {
        transform.position = position;
        this.speedAcceleration = speedAcceleration;
        isActive = true;
    }
	public void setSpeed(float speed)
	{
		speedAcceleration = speed;
	}

    public void Desactive()
    {
        isActive = false;
        transform.position = new Vector3(-120.0f, 0.0f, 0.0f);
    }
    public void CallDestroy()
    {
        Desactive();
    }
}
