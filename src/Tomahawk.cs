/*
 * Subtracts damage from objects tagged enemyMonster that enter this trigger and fires the camera
 * "bit" and splash animations; with ulta set, touching Ground fires the same effects without
 * damage. EnemyMonster removes its object once health reaches zero or below, so at the default
 * values 200 health takes 20 hits.
 */
using UnityEngine;

public class tomahawk : MonoBehaviour {

    public GameObject Camera;
    public GameObject Splash;
    public bool ulta;
    public int damage=10;

	void OnTriggerEnter2D (Collider2D collision) { 

        if (collision.tag == "enemyMonster")
        {

            // EnemyMonster must be on every object tagged enemyMonster, or this throws.
            collision.GetComponent<EnemyMonster>().health -= damage;
            Camera.GetComponent<Animator>().SetTrigger("bit");
            Splash.GetComponent<Animator>().SetTrigger("splash");
        }

        if ((collision.tag == "Ground") && ulta)
        {
            
            Camera.GetComponent<Animator>().SetTrigger("bit");
            Splash.GetComponent<Animator>().SetTrigger("splash");
        }
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        // Clears a splash trigger the animator has not consumed yet, so it does not replay later.
        if (collision.tag == "enemyMonster")
        {
            Splash.GetComponent<Animator>().ResetTrigger("splash");
        }

        if ((collision.tag == "Ground") && ulta)
        {
            Splash.GetComponent<Animator>().ResetTrigger("splash");
        }
    }


}
