using UnityEngine;

/// <summary>
/// Gives the object a constant leftward drift of 1.5 units per second.
/// </summary>
public class ScrollingObject : MonoBehaviour
{

    private Rigidbody2D rb2d;

    //Scroll Speed
    private float scrollSpeed = -1.5f;

    // Start is called before the first frame update

    void Start()
    {
        rb2d = GetComponent<Rigidbody2D>();

        //Scroll towards the left
        rb2d.velocity = new Vector2(scrollSpeed, 0);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
