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
       
        // keep the rotation within one full turn
        if (rb2d.rotation >= 360 || rb2d.rotation < 0)
        {
            rb2d.rotation = (rb2d.rotation % 360 + 360) % 360;
        }

        // step through the rotation states
        switch (state)
        {
            case state_t.idle:
                if (needsRotate)
                {
                    state = state_t.startRotate;
                    needsRotate = false;
                }
                break;
            case state_t.startRotate:
                // rotate barrel counterclockwise or clockwise
                rb2d.angularVelocity = rotationSpeed;
                state = state_t.rotate;
                break;
            case state_t.rotate:
                // Stop window is at least one frame's turn either side, so fast spins cannot pass it.
                float window = System.Math.Max(1, System.Math.Abs(rotationSpeed) * Time.deltaTime);
                if ((rb2d.rotation >= 270 - window && rb2d.rotation <= 270 + window) && !direction)
                {
                    state = state_t.stop;
                    // direction toggles so the next stop target is the other side.
                    direction = !direction;
                }
                else if ((rb2d.rotation >= 90 - window && rb2d.rotation <= 90 + window) && direction) {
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
