/*
 * Controls the player: arrow keys move and jump through a Rigidbody2D in FixedUpdate, collisions
 * decide grounding and death, and the ending trigger wins. Grounding is a flag set only by
 * Platform or Floor collisions and cleared by each jump. Death paths call LogicScript.gameOver,
 * and winning calls LogicScript.win. Once win is set, neither falling nor Blade or Wall hits end
 * the game.
 */
using UnityEngine;

public class Personaje : MonoBehaviour
{

    Rigidbody2D rdb2;
    float velX = 20, velY = 25;
    float movX, movY;
    double deadZone = -18.6;
    public bool isTouchingGround,isAlive = true;
    public LogicScript logic;
    bool win;
    string[] platforms =
        new string[] {"Piso", "Platform 1", "Platform 2", "Platform 3", "Platform 4", "Platform 5", "Platform 6", "Platform 7", "Platform 8", "Final Platform"};

    // Start is called before the first frame update

    void Start()
    {
        rdb2 = GetComponent<Rigidbody2D>();
        
        logic = GameObject.FindGameObjectWithTag("Logic").GetComponent<LogicScript>();
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void FixedUpdate()
    {
        if (Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.LeftArrow))
        {

            // A jump needs the ground flag, so it fires once per landing; with a side arrow held
            // the impulse also carries movX, e.g. an axis value of 1 gives (20, 25).
            if (Input.GetKey(KeyCode.UpArrow) && isTouchingGround)
            {
                movX = Input.GetAxis("Horizontal") * velX;
                rdb2.AddForce(new Vector2(movX, velY), ForceMode2D.Impulse);

                isTouchingGround = false;
            }
            else
            {

                movX = Input.GetAxis("Horizontal") * velX;
                // Keeping the current vertical velocity lets gravity and jumps play out while
                // horizontal speed is set directly.
                movY = rdb2.velocity.y;
                Vector3 movement = new Vector3(movX, movY);
                rdb2.velocity = movement;
            }
            
        }
        else if (Input.GetKey(KeyCode.UpArrow) && isTouchingGround)
        {
            rdb2.AddForce(new Vector2(0, velY), ForceMode2D.Impulse);

            isTouchingGround = false;
        }
        // This runs on every physics step, so gameOver is called again on each step the player
        // stays at or below -18.6.
        if (transform.position.y <= deadZone && win==false)
        {
            isAlive = false;
            logic.gameOver();
        }
       

    }

    private void OnCollisionEnter2D(Collision2D collision)
    {

        if (collision.gameObject.tag == "Platform" || collision.gameObject.tag == "Floor")
        {
            isTouchingGround = true;
            movX = Input.GetAxis("Horizontal") * velX;
            movY = 0;
            Vector3 movement = new Vector3(movX, movY);
            rdb2.velocity = movement;
        }
        else if ((collision.gameObject.tag == "Blade" && win==false) || (collision.gameObject.tag == "Wall" && win==false))
        {
            isAlive = false;
            logic.gameOver();
            transform.position = new Vector3(-1000000f, 0, 0);
        }
        
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Ending trigger")
        {
          
            Destroy(collision.gameObject);
            win = true;
            logic.win();

        }
    }
}
