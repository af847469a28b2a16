using UnityEngine;

/// <summary>
/// Gives a rigidbody a fixed spin at start; no drag so it never slows.
/// </summary>
public class Rotate : MonoBehaviour
{

    public float rotationSpeed;

    Rigidbody2D rb2d;

    // Start is called before the first frame update
    void Start()
    {
        //Rotate rotationSpeed
        rb2d = GetComponent<Rigidbody2D>();
        // Zero angular drag keeps the spin from decaying.
        rb2d.angularDrag = 0;
        rb2d.angularVelocity = rotationSpeed;
        
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
