using UnityEngine;

public class ListaEnemigos : MonoBehaviour
{
    [SerializeField]
    private GameObject enemigo;
    private float tiempoUnSegundo;
    // Start is called before the first frame update
    void Start()
    {
        tiempoUnSegundo = 0.0f;
    }

    // Update is called once per frame
    void Update()
    {
        tiempoUnSegundo += Time.deltaTime;
        // One enemy per second, offset -5 to 4 units horizontally, since the int max is exclusive.
        if(tiempoUnSegundo >= 1.0f)
        {
            int random = Random.Range(-5, 5);
            GameObject SpawnEnemigo = Instantiate(enemigo);
            SpawnEnemigo.transform.position = new Vector3(transform.position.x + random, transform.position.y, transform.position.z);
            tiempoUnSegundo = 0.0f;
        }
        
            
    }

}
