/*
 * Spawns falling blades on a random timer. Update adds elapsed time until it reaches spawnRate,
 * then calls spawnBlade, resets the timer and draws a new wait. spawnBlade does nothing while
 * activated is false, but the timer keeps cycling.
 */
using UnityEngine;

public class BladeSpawnerScript : MonoBehaviour
{
    private float timer = 1;
    public GameObject blade1,blade2,blade3;
    float spawnRate;
    int blade;
    public bool activated;
    public int margin;
    // Start is called before the first frame update
    void Start()
    {
        activated = true;
    }

    // Update is called once per frame
    void Update()
    {
        System.Random rnd = new System.Random();

        // timer starts at 1 and spawnRate at 0, so the first frame spawns at once; later waits are
        // 4, 5 or 6 whole seconds.
        if (timer < spawnRate) 
        {
            timer += Time.deltaTime;
        }
        else
        {
            spawnBlade();
            timer = 0;
            spawnRate = rnd.Next(4, 7);
        }
    }

    private void spawnBlade()
    {
        if (activated==true)
        {
            System.Random rnd = new System.Random();

            // The upper bound of Next is exclusive, so blade is 1 to 3, margin shifts the spawn
            // -10 to 10 units sideways, and the tilt is -10 to 9 degrees.
            blade = rnd.Next(1, 4);
            margin = rnd.Next(-10, 11);

            Vector3 pos = new Vector3(transform.position.x + margin, transform.position.y, transform.position.z);
            Quaternion rota = Quaternion.Euler(0, 0, rnd.Next(-10, 10));
            if (blade ==1)
            {
                Instantiate(blade1, pos, rota);
            }
            if (blade==2)
            {
                Instantiate(blade2, pos, rota);
            }
            if(blade==3)
            {
                Instantiate(blade3, pos, rota);
            }
            if (blade==0)
            {
                Instantiate(blade1, pos, rota);
            }
        }
    }
}
