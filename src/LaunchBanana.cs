using UnityEngine;

public class LaunchBanana : MonoBehaviour
{
    /// <summary>
    /// Static spin shared by every banana; HideBanana sets a new value each launch.
    /// </summary>
    public static int Banana_Rotation;

    void Start(){
        Banana_Rotation = 0;
    }

    // Update is called once per frame
    void Update(){
        
        //Rotate the Banana if it needs to be, only when shot (when it is no inside the barrel)
        transform.Rotate(Vector3.forward * Banana_Rotation * Time.deltaTime);

        // Leaving the sides or falling below the bottom is a crash; there is no top bound.
        if (transform.position.x >= RepeatingBackground.ScreenWidth || 
            transform.position.x <= -RepeatingBackground.ScreenWidth ||
            transform.position.y <= -RepeatingBackground.ScreenHeight)
        {
            GameControl.instance.BananaCrashed();	  
        }

    }
}
