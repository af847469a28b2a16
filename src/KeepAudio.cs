using UnityEngine;

/// <summary>
/// Keeps one music object alive across scene reloads so playback is not restarted.
/// </summary>
public class KeepAudio : MonoBehaviour
{
    // used so music doesn't restart when a scene is reset
    public static KeepAudio instance;
    
    /// <summary>
    /// Time scale is restored on every load, even in a copy that is about to be destroyed.
    /// </summary>
    void Start()
    {
        // since we overwrite time scale after game over and run a new scene we
        // need to restore the time scale here
        Time.timeScale = 1;

        // if no audiokeeper instance exists
        if (instance == null)
        {
            // then set it to this instance
            instance = this;
            // and dont destroy it between scenes
            DontDestroyOnLoad(gameObject);
        }
        // otherwise just destroy it
        else if (instance != this)
        {
            // A reloaded scene brings its own copy; destroying it keeps the first music source
            // playing.
            Destroy(gameObject);
        }
    }
}
