/*
 * Moves a platform back and forth the same way: _switch selects position1 or position2 as the
 * target. Reaching it within 0.3 on x flips the direction and redraws _speed between minSpeed and
 * maxSpeed.
 */
using UnityEngine;

public class Platform2Script : MonoBehaviour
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
            // Children are not moved separately and simply ride along with the parent.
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

            // Arrival on this leg is judged against the fixed x 17.698, not position2's own x; y
            // and z are ignored, so the platform can still be short of position2 vertically when
            // it turns.
            if (Mathf.Abs(transform.position.x - 17.698f) < 0.3f)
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
