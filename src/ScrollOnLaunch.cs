using UnityEngine;

/// <summary>
/// Scrolls the background left after each point so the barrel just reached slides to x = -15,
/// wrapping from -37.5 to 37.5.
/// </summary>
public class ScrollOnLaunch : MonoBehaviour
{
    float farLeftPosition = -15f;
    float scrollSpeed = 50f;
    float leftWrap = -37.5f;
    float rightWrap = 37.5f;
    int lastScore;
    float xTargetPosition;
    bool wrap;

    // Start is called before the first frame update
    void Start()
    {
        // lastScore starts at 0, so nothing scrolls before the first point.
        xTargetPosition = gameObject.transform.position.x;
    }

    // Update is called once per frame
    void Update()
    {
        //scroll the background
        if (lastScore < GameControl.instance.Score)
        {

            // remember the latest score
            lastScore = GameControl.instance.Score;

            // find the number of positions the barrel needs to move over
            float difference = GameControl.instance.BananaBarrel.transform.position.x - farLeftPosition; 

            // calculate the new target position
            xTargetPosition = gameObject.transform.position.x - difference;
        }

        // if the b.g. is needing to move into position, move it
        if (xTargetPosition < gameObject.transform.position.x)
        {
            //Scroll towards the left
            Rigidbody2D myRigidBody = GetComponent<Rigidbody2D>();
            // Moves at 50 units per second until it reaches or passes the target.
            myRigidBody.velocity = new Vector2(-scrollSpeed, myRigidBody.velocity.y);        
        }

        // else if the b.g. is in position stop moving
        else if (xTargetPosition > gameObject.transform.position.x && !wrap)
        {
            // stop the background from sliding and move exactly into place
            gameObject.transform.position = new Vector3(xTargetPosition, gameObject.transform.position.y,
                gameObject.transform.position.z);

            // stop the background from sliding into the player
            Rigidbody2D myRigidBody = GetComponent<Rigidbody2D>();
            // On overshoot the object is snapped to the target and stopped, unless a wrap is
            // pending.
            myRigidBody.velocity = new Vector2(0, myRigidBody.velocity.y);
        }

        // if the b.g. has scrolled too far off screen
        // then wrap or reposition the object
        // place the new target position program to come from the far right of the game
        // -37.5f is the farthest left of the background
        if (xTargetPosition <= leftWrap)
        {
            // where the target position left off is where the new position is on the right
            xTargetPosition = rightWrap - (leftWrap - xTargetPosition);

            // when we wrap we need to avoid moving the object to the right
            wrap = true;

        }

        // The object jumps once its actual position passes the left wrap, then scrolls on to the
        // wrapped target.
        if (gameObject.transform.position.x <= leftWrap)
        {
            gameObject.transform.position = new Vector3(rightWrap, gameObject.transform.position.y,
                gameObject.transform.position.z);

            // wrapping is complete
            wrap = false;
        }

    }
}
