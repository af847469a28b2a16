using UnityEngine;

/// <summary>
/// On trigger entry turns the object a half turn, stopping near 270 or 90 degrees alternately.
/// </summary>
public class RotateOnCollision : MonoBehaviour
{

    
    enum state_t
    {
        idle, startRotate, rotate, stop
    }

    public float rotationSpeed;

    bool needsRotate;
    bool direction;

    state_t state;

    Rigidbody2D rb2d;

    // Start is called before the first frame update
    void Start()
    {
        needsRotate = false;
        rb2d = GetComponent<Rigidbody2D>();
        rb2d.angularDrag = 0;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        needsRotate = true;
    }

    // Update is called once per frame
    void Update()
    {
       
        float currentRotation = 0;

        // keep the rotation within one full turn
        if (rb2d.rotation >= 360)
        {
            // Wrap only checks the upper bound, so a negative rotationSpeed is never wrapped.
            rb2d.rotation = 0;
        }

        // step through the rotation states
        switch (state)
        {
            case state_t.idle:
                if (needsRotate)
                {
                    state = state_t.startRotate;
                    needsRotate = false;
                    currentRotation = rb2d.rotation;

                }
                break;
            case state_t.startRotate:
                // rotate barrel counterclockwise or clockwise
                rb2d.angularVelocity = rotationSpeed;
                state = state_t.rotate;
                break;
            case state_t.rotate:
                // Stop window is plus or minus one degree, so fast spins may pass it within one
                // frame.
                if ((rb2d.rotation >= 269 && rb2d.rotation <= 271) && !direction)
                {
                    state = state_t.stop;
                    // direction toggles so the next stop target is the other side.
                    direction = !direction;
                }
                else if ((rb2d.rotation >= 89 && rb2d.rotation <= 91) && direction) {
                    state = state_t.stop;
                    direction = !direction;
                }
                break;
            case state_t.stop:
                rb2d.angularVelocity = 0;
                state = state_t.idle;
                break;
        }

    }
}
