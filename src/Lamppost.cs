/*
 * Moves a pooled lamppost toward negative z while the level is in GAME state, switching its light
 * on when activated and off when deactivated. Passing LevelManager.disablerPoint or reaching
 * GAMEOVER parks it at x = -120 with isActive cleared. Start parks it the same way until Activate
 * places it.
 */
using UnityEngine;

public class Lamppost : MonoBehaviour 
{
    public Light slight;
    private float speedAcceleration;
    private Vector3 linearVector;
    public bool isActive;

    // Use this for initialization
    void Start () 
    {
        Desactive();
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
            // Speed stays 0 until Activate sets it.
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
        slight.enabled = true;
    }

    public void Desactive()
    {
        isActive = false;
        slight.enabled = false;
        transform.position = new Vector3(-120.0f, 0.0f, 0.0f);
    }
    public void CallDestroy()
    {
        Desactive();
    }
}
