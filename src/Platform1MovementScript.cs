/*
 * Moves a platform back and forth in FixedUpdate. _switch picks the target: false heads to
 * position1, true to position2. Each arrival flips it and draws a new random speed between
 * minSpeed and maxSpeed.
 */
using UnityEngine;

public class Platform1MovementScript : MonoBehaviour
{
    [SerializeField]
    public Transform position1;

    [SerializeField]
    public Transform position2;


    public float _speed, minSpeed, maxSpeed;
    public bool _switch;
    // Start is called before the first frame update
    void Start()
    {
        AdjustSpeed();
    }

    void FixedUpdate()
    {
        //Platforms linear movement
        
        if (_switch == false)
        {
            transform.position = Vector3.MoveTowards(transform.position, position1.position, _speed * Time.deltaTime);

            if (Mathf.Abs(transform.position.x - position1.position.x) < 0.3f)
            {
                
                _switch = true;
                AdjustSpeed();
                return;
            }
        }
        else if (_switch == true)
        {
            transform.position = Vector3.MoveTowards(transform.position, position2.position, _speed * Time.deltaTime);

            // The return leg ends when x is within 0.3 of the fixed value -17.66688 rather than of
            // position2; only x is compared.
            if (Mathf.Abs(transform.position.x - -17.66688f) < 0.3f)
            {
                _switch = false;
                AdjustSpeed();
            }
        }

        
        
    }

    void AdjustSpeed()
    {
        _speed = Random.Range(minSpeed, maxSpeed);
    }
}
