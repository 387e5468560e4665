/*
 * Gives each enemy a 50% chance to spin, turning 2 to 24 degrees per physics step. On hitting a
 * Platform, a spinning enemy is knocked left by an impulse of moveSpeed, and every enemy that hits
 * one is removed one second later.
 */
using UnityEngine;

public class Enemigo : MonoBehaviour
{
    public float moveSpeed = 2f;
    bool girar;
    Rigidbody2D rb;
    // Start is called before the first frame update
    void Start()
    {
        girar = Random.Range(0, 2) == 0;
        rb = GetComponent<Rigidbody2D>();
    }
    void FixedUpdate()
    {
        if (girar)
        {
            transform.Rotate(new Vector3(0, 0, Random.Range(2,25)));
        }
    }
    // Update is called once per frame
    void Update()
    {

    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Platform")
        {
           
            if (girar)
            {
                rb.AddForce(Vector2.left * moveSpeed, ForceMode2D.Impulse);
            }
            Destroy(gameObject, 1);
        }
    }


}
