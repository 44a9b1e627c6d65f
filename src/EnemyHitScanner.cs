/*
 * Counts bullet-tagged triggers entering the enemy's collider. Once the count exceeds lives, it
 * blasts the enemy, spawns the explosion with its sound at this position, and resets the count.
 */
using UnityEngine;
using System.Collections;

public class EnemyHitScanner : MonoBehaviour
{
    public Enemy enemy; 
    public GameObject explosion;
    private int Counter = 0;
    public AudioClip explosioneffect;

    public int lives = 3;

    void Update()
    {

    }

    void OnTriggerEnter(Collider collider) 
    {
        if(collider.gameObject.tag == "bullet")
        {
            Counter++;

            // With lives at 3, the fourth bullet triggers the blast.
            if(Counter > lives)
            {
                enemy.blast();
                StartCoroutine(enemyblast());
                Counter = 0;
            }
        }

    }
    IEnumerator enemyblast()
    {
        Instantiate(explosion, transform.position, Quaternion.identity);
        AudioSource.PlayClipAtPoint(explosioneffect, transform.position);
        yield return new WaitForSeconds(0.4f);
    }

}
