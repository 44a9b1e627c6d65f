/*
 * Destroys its own game object one second after it starts.
 */
using UnityEngine;

public class KillPS : MonoBehaviour 
{

    void Start()
    {
        Invoke("Kill", 1.0f);
    }

    private void Kill()
    { 
        Destroy(gameObject);
    }
}
