using UnityEngine;

public class EnemyMonster : MonoBehaviour {

    public int health = 200;

	// Update is called once per frame
	void Update () {
	
        // Since the check is per frame, a monster removed by any outside change to health also
        // goes.
        if (health<=0)
        {
            Destroy(gameObject);
        }
	}
}
