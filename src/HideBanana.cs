using System;
using UnityEngine;

/// <summary>
/// Put on each barrel; catches the banana on entry and fires it again when GameControl asks.
/// </summary>
public class HideBanana: MonoBehaviour
{
    public AudioClip shootSound;

    GameObject banana;

    /// <summary>
    /// Launch spin is drawn from -720 to 720 degrees per second.
    /// </summary>
    float AngularVelocityMagnitude = 720; //Lower is Slower
    float audioVolume = 1f; //Max 1f, higher = louder
    float distanceOutside = 10.0f;
    bool BananaShot = false;
    AudioSource audioSource;

    //Get audio source
    void Awake() {
        audioSource = GetComponent<AudioSource>();
    }    

    void OnTriggerEnter2D(Collider2D myBanana) {

        // if our game control barrel var is not equal to this barrel
        // then the banana came from another barrel and so we can
        // save the barrel we are on into controller
        if (GameControl.instance.BananaBarrel != gameObject)
        {
            
            // make the banana be at the same place as our position
            // so it can be shot again
            // don't worry the game object is not being destroyed its just
            // being deactivated
            myBanana.gameObject.transform.position = transform.position;

            // deactivates our banana
            myBanana.gameObject.SetActive(false);

            // request game control to upate our score since the barrel is different then last time
            GameControl.instance.BananaScored();

            // Kept so Update can reactivate and fire this same banana later.
            banana = myBanana.gameObject;

            //Save this banana barrel
            GameControl.instance.BananaBarrel = gameObject;

            // get game control var so it can shoot the banana again
            GameControl.instance.ShootBanana = false;
            // Reset on each catch so a new launch is possible only after landing in a different
            // barrel.
            GameControl.instance.BananaShootable = true;
        }
        
    }

    // function to randomize the rotation of the banana when it shoots
    // it will randomly rotate from -720 to 720.  Adjust
    // AngularVelocityMagnitude if you want to change the range
    float GetAngularMagnitude() {

        // Unseeded System.Random seeds from the clock, so instances made close together may give
        // the same value.
        System.Random magnitude = new System.Random();
        // E.g. NextDouble 0.25 gives 0.25 * 1440 - 720 = -360.
        return (float)magnitude.NextDouble() * (2.0f * AngularVelocityMagnitude) - AngularVelocityMagnitude;
    }

    void Update() {
        
        //Is the Banana sitting in this Barrel? "Is the banana Loaded"
        //Is the user pressing space?
        //Is the Bananna Shootable (not jittering)?
        if (GameControl.instance.BananaBarrel == gameObject && GameControl.instance.ShootBanana == true && GameControl.instance.BananaShootable == true)  {

            // All three conditions must hold, so only the barrel holding the banana responds to
            // the shoot request.
            BananaShot = true;

            //Put the Banana in the correct position
            banana.transform.position = transform.position;
            // Moved before reactivation so it leaves from the barrel's current position, which may
            // have shifted while the banana was hidden.
            banana.SetActive(true);

            //Spin it well
            LaunchBanana.Banana_Rotation = (int)GetAngularMagnitude();

            // if the sound was not set to muted on the game over
            if (!GameControl.ExplosionMuted)
            {
                audioSource.PlayOneShot(shootSound, audioVolume);
            }
            
            //No longer shoot the banana
            GameControl.instance.ShootBanana = false;
            // Both flags are cleared so one tap fires once and later taps wait until the next
            // catch.
            GameControl.instance.BananaShootable = false;
        }
    }
}
