using UnityEngine;

public class BladeMovementScript : MonoBehaviour
{
    bool girar;
    float moveSpeed,deadZone=-20;
    Rigidbody2D rb;
    bool platf;
    LogicScript logic;
    void Start()
    {
        // Integer overload of Random.Range: speed is 1 to 9 and gravity scale 1 to 4, max
        // exclusive.
        moveSpeed = Random.Range(1, 10);
        girar = true;
        rb = this.GetComponent<Rigidbody2D>();
        rb.gravityScale = Random.Range(1, 5);
        logic = GameObject.FindGameObjectWithTag("Logic").GetComponent<LogicScript>();
    }
    // Update is called once per frame
    void Update()
    {
        // Once resting on a platform, the blade stops its own descent and spin and is left to
        // physics.
        if (!platf)
        {
            transform.position = transform.position + Vector3.down * moveSpeed * Time.deltaTime;

            if (girar)
            {
                transform.Rotate(new Vector3(0, 0, 20));
            }
        }
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Floor")
        {
            Destroy(gameObject,0);
            
        }

       
        // Any other collision clears the flag, so the blade falls on its own again; once a
        // platform has stopped it, it no longer spins.
        if (collision.gameObject.tag == "Platform" || collision.gameObject.tag=="Final Platform")
        {
            girar = false;
            rb.gravityScale = 1;
            platf = true;
        }
        else
        {
            platf = false;
        }
    }
}
