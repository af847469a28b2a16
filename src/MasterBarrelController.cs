using System;
using UnityEngine;

/// <summary>
/// Drives a barrel's motion: each time it passes the change line it gets a new height and a slide,
/// spin or both, chosen by score.
/// </summary>
public class MasterBarrelController : MonoBehaviour
{

    bool Rotate = true;
    bool RotateState = false;
    bool Slide = false;
    bool SlideState = false;
    bool changeBarrel = true;
    float changeRange = 30;
    float rotationSpeed = 240;
    public float y1 = -8;
    public float y2 = 8;
    public float speed = 10;

    float normalized_y1 = -8;
    float normalized_y2 = 8;
    float normalized_speed = 10;

    Rigidbody2D rb2d;
    Vector2 down;
    Vector2 up;
    bool change;
    bool direction = true;
    float slideVariation = 8f;
    float slideVariationRandom;
    float rotationVariation = 180f;

    /// <summary>
    /// Bounds are sorted and speed made positive, so the inspector values may be in either order or
    /// sign.
    /// </summary>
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
        else {
            normalized_speed = speed;
        }

        rb2d = GetComponent<Rigidbody2D>();

        GenerateNew();
    }

    /// <summary>
    /// Height is centred on zero, span = y2 - y1; with -8 and 8 it falls in [-8, 8).
    /// </summary>
    public void GenerateNew() {
        // pick a random position on the y axis to start the barrel
        rb2d.transform.position = new Vector3(rb2d.transform.position.x, 
            (UnityEngine.Random.value - 0.5f) * (normalized_y2 - normalized_y1), rb2d.transform.position.z);

        // move the barrel a random amount depending on slideVariation var
        slideVariationRandom = slideVariation * ((UnityEngine.Random.value - 0.5f));

        // for the first 15 points the barrel only slides or rotates,
        // with the chance of rotating growing by 22% every 5 points
        if (GameControl.instance.Score < 15)
        { 
        
            float random = UnityEngine.Random.value;
            // E.g. score 10 gives 10/5 * 2/9 = 0.44 chance to rotate; score 0 always slides.
            float check = ((float)GameControl.instance.Score / 5) *  (2f / 9);
            
            if (random < check)
            {                 
                Rotate = true;
                Slide = false;
            }
            else
            {
                Rotate = false;
                Slide = true;
            }
        }
        // 15 - 30: a 33% chance to only slide, the rest rotates,
        // with the chance of also sliding growing by 11% every 5 points
        else if (GameControl.instance.Score < 30)
        {
            float random = UnityEngine.Random.value;
            // E.g. score 24 gives 9/5 * 1/9 = 0.2, so random at or below 0.2 both rotates and
            // slides.
            float check = ((float)(GameControl.instance.Score-15) / 5) * (1f / 9);

            if (random > (2f / 3))
            {
                Rotate = false;
                Slide = true;
            }
            else if(random > check)
            {
                Rotate = true;
                Slide = false;
            }
            else
            {
                Rotate = true;
                Slide = true;
            }
        }
        //Infinate. 33% chance to slide 33 % chance to rotate, 33% chance to do both
        else
        {
            float random = UnityEngine.Random.value;

            if (random < (1f / 3))
            {
                Rotate = false;
                Slide = true;
            }
            else if (random < (2f / 3))
            {
                Rotate = true;
                Slide = false;
            }
            else
            {
                Rotate = true;
                Slide = true;
            }
        }


    }


    void Update()
    {
        // check to see if barrel is supposed to rotate
        if (Rotate && !RotateState)
        {
            // rotate barrel based on variation in rotation speed
            rb2d.angularDrag = 0;
            // Spin is 240 plus or minus up to 90 degrees per second.
            rb2d.angularVelocity = rotationSpeed + rotationVariation * ((UnityEngine.Random.value - 0.5f));
            RotateState = true;
        }
        
        // stop the rotation of the barrel
        if (RotateState && !Rotate)
        {
            rb2d.angularVelocity = 0;
            // Rotation is snapped to 270 when spin stops or sliding starts, giving a fixed aim.
            rb2d.rotation = 270;
            RotateState = false;
        }
        
        // slide barrel up and down
        if (Slide && !SlideState) {
            rb2d.velocity = new Vector2(rb2d.velocity.x, -( normalized_speed + slideVariationRandom));
            rb2d.rotation = 270;
            SlideState = true;
        }

        // if the barrel hit the limit, switch directions
        if (SlideState && Slide)
        {
            // Direction flips only once past a bound, so the barrel overshoots slightly each time.
            if (transform.position.y < normalized_y1)
            {
                rb2d.velocity = new Vector2(rb2d.velocity.x, normalized_speed + slideVariationRandom);
            }
            else if (transform.position.y > normalized_y2)
            {
                rb2d.velocity = new Vector2(rb2d.velocity.x, -( normalized_speed + slideVariationRandom));
            }
        }

        // if not supposed to slide, stop sliding
        if (SlideState && !Slide) {
            rb2d.velocity = new Vector2(rb2d.velocity.x, 0);
            SlideState = false;
        }
        
        // if the barrel passes the change line, and not already changed
        if (rb2d.transform.position.x > changeRange && !changeBarrel)
        {
            // generate a new barrel
            GenerateNew();
            // make sure we dont generate a new barrel for atleast one more barrel
            changeBarrel = true;
        }

        // if the barrel is back before the change line, than allow generation of new barrels
        if (rb2d.transform.position.x <= changeRange)
        {
            // changeBarrel is cleared each frame the barrel is left of the line, so GenerateNew
            // runs once per crossing.
            changeBarrel = false;
        }

    }
}
