using UnityEngine;

/// <summary>
/// Slides a rigidbody between two heights, reversing on passing each bound.
/// </summary>
public class SlidingVertical : MonoBehaviour
{
    public float y1;
    public float y2;
    public float speed;

    float normalized_y1 = -10;
    float normalized_y2 = 10;
    float normalized_speed = 10;

    Rigidbody2D rb2d;
    Vector2 down;
    Vector2 up;
    bool change;
    bool direction = true;

    void Start()
    {

        //Adjust the variables to positive as needed
        if (y1 < y2)
        {
            normalized_y1 = y1;
            normalized_y2 = y2;
        }
        else
        {
            normalized_y1 = y2;
            normalized_y2 = y1;
        }

        if (speed < 0) {
            normalized_speed = -speed;
        }
        else{
            normalized_speed = speed;
        }

        rb2d = GetComponent<Rigidbody2D>();
        // Motion starts downward, matching direction true.
        rb2d.velocity = new Vector2(rb2d.velocity.x,-normalized_speed);
    }

    void Update()
    {

        // if it's time for the barrel to change direction
        if (change) {
            // alter the direction
            direction = !direction;
            // direction true means moving down.
            if (direction)
            {
                rb2d.velocity = new Vector2(rb2d.velocity.x, -normalized_speed);
            }
            else
            {
                rb2d.velocity = new Vector2(rb2d.velocity.x, normalized_speed);
            }
        }

        // if this barrel is at the end, prepare to change directions
        if (((transform.position.y < normalized_y1) && direction) || ((transform.position.y > normalized_y2) && !direction)) {
            // change stays true only while past the bound in the current direction, so the flip
            // happens once per crossing.
            change = true;
        }else {
            change = false;
        }
    }
}
