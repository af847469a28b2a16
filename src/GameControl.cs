using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;			// Events (AddListener)
using UnityEngine.SceneManagement;	// ReloadScene (LoadScene & Get Scene)
using UnityEngine.Advertisements;	// Advertisements

/// <summary>
/// Singleton that owns game-over state, score, the end-of-game menu and the rewarded-ad continue;
/// other scripts reach it through instance.
/// </summary>
public class GameControl : MonoBehaviour
{
    /// <summary>
    /// Static so the sound setting survives the scene reload done by ResetScene.
    /// </summary>
    public static bool ExplosionMuted;
    public static GameControl instance = null;
    public GameObject GameOverText;
    public bool GameOver = false;
    public bool BananaShootable = true;
    public int Score = 0;
    public bool RunScore;
    public UnityEngine.UI.Text ScoreText;
    public UnityEngine.UI.Text HighScoreText;
    public bool gameOverDisplayed;
    public bool continueUsed;
    public bool ShootBanana = false;
    public GameObject BananaBarrel = null;
    public GameObject BananaToReset = null;
    public Button ContinueButton;
    public Button ResetButton;
    public Button MusicButton;
    public Button SoundButton;
    bool Muted = false;
    public AudioSource audioSource;

    void Awake()
    {
        // A reloaded scene brings a fresh GameControl; the first one to wake becomes the instance
        // and any later duplicate destroys itself.
        if (instance == null)
        {
            instance = this;
        
            ContinueButton.onClick.AddListener(ShowRewardedAd);
            ContinueButton.gameObject.SetActive(false);

            ResetButton.onClick.AddListener(ResetScene);
            ResetButton.gameObject.SetActive(false);

            // create reference to audio source on instance awake
            audioSource = GameObject.Find("Music").GetComponent<AudioSource>();

            // if source is not playing song exists on setup
            if (!audioSource.isPlaying)
            {
                // set text of music button to show off
                Text buttonText = MusicButton.GetComponentInChildren<Text>();
                // Music survives reloads, so if it was paused before the reload the button label
                // and Muted flag must be restored to match.
                buttonText.text = "Music (Off)";

                //set song to off
                Muted = !Muted;
            }
            // hide menu until game over
            MusicButton.gameObject.SetActive(false);
            SoundButton.gameObject.SetActive(false);

            // call toggle music when button click event triggers
            MusicButton.onClick.AddListener(toggleMusic);

            // call toggle sound when button click event triggers
            SoundButton.onClick.AddListener(toggleSound);

            // if sounds muted set menu text
            if(ExplosionMuted)
            {
                // The static mute flag outlives the reload, so the label is rebuilt from it rather
                // than left at its scene default.
                Text buttonText = SoundButton.GetComponentInChildren<Text>();
                buttonText.text = "Sound (Off)";
            }
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }       
    }
    

    void toggleSound()
    {

        Text buttonText = SoundButton.GetComponentInChildren<Text>();

        // invert value of game script var
        ExplosionMuted = !ExplosionMuted;

        if (ExplosionMuted)
        {
            buttonText.text = "Sound (Off)";
        }
        else
        {
            buttonText.text = "Sound (On)";
        }
    }

    void toggleMusic()
    {
        Text buttonText = MusicButton.GetComponentInChildren<Text>();
        // check to see if muted is true or false
        // if the music is playing
        if (!Muted)
        {
            // set muted to true
            Muted = true;

            // pause the music
            audioSource.Pause();

            buttonText.text = "Music (Off)";

        }
        // if the music is not playing
        else
        {
            // set muted to false
            Muted = false;

            audioSource.Play();

            buttonText.text = "Music (On)";
        }

        // Muted only tracks the paused state of the shared music source, so it must flip together
        // with Pause and Play.
        print("button hit");
    }

    void Update()
    {
        // get user input and launch banana on button or screen tap
        if (Input.GetKeyDown(KeyCode.Space) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began))
        {
            // check to see if game over
            // if game over, do not launch
            if (GameOver == true)
            {
            }
            else {
                // Only a request; a barrel script performs the launch when the banana is loaded
                // and shootable.
                ShootBanana = true;
            }
        }
    }

    // once the game is over display the game over message
    public void BananaCrashed()
    {
        // LaunchBanana calls this every frame while the banana is out of bounds, so this guard
        // keeps the panel setup to once per crash.
        if (!gameOverDisplayed)
        {
            // Read the old best before submitting, otherwise a new record would always compare
            // equal and never show the message.
            int HighestScore = HighScore.highScore.GetHighestPlayerScore();

            // display high score in game over panel, if current score is higher set new high score
            if (HighestScore < Score)
            {
                HighScoreText.text = "NEW HIGH SCORE!";
            }
            else
            {
                HighScoreText.text = "HIGH SCORE: " + HighestScore;
            }

            HighScore.highScore.SubmitNewPlayerScore(Score);

            // Continue is allowed once per scene; after that the button stays disabled and hidden.
            if (continueUsed)
            {
                ContinueButton.interactable = false;
            }

            GameOverText.SetActive(true);
            ResetButton.gameObject.SetActive(true);

            MusicButton.gameObject.SetActive(true);
            SoundButton.gameObject.SetActive(true);

            if (!continueUsed)
            {
                var text = ContinueButton.GetComponentInChildren<Text>();
                text.text = "Continue? (Video)";
                ContinueButton.gameObject.SetActive(true);
            }

            // Setting GameOver blocks input in Update and stops BananaScored from rearming
            // RunScore.
            GameOver = true;
            RunScore = false;
            gameOverDisplayed = true;
        }
    }
    public void onContinue()
    {
        // The banana is placed back at a fixed start point with zero velocity; BananaBarrel is
        // cleared so the next barrel it enters counts as new.
        BananaToReset.transform.position = new Vector3(-15.0f, 9.0f, BananaToReset.transform.position.z);
        Rigidbody2D myBody = BananaToReset.GetComponent<Rigidbody2D>();
        myBody.velocity = new Vector3(0, 0, 0);
        GameOverText.SetActive(false);
        ContinueButton.gameObject.SetActive(false);
        ResetButton.gameObject.SetActive(false);
        MusicButton.gameObject.SetActive(false);
        SoundButton.gameObject.SetActive(false);
        GameOver = false;
        BananaBarrel = null;
        BananaToReset.SetActive(true);
        gameOverDisplayed = false;
        // continueUsed is never cleared here; only the scene reload resets it.
        continueUsed = true;
    }
    public void ResetScene()
    {
        // Reset the current scene
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        // Runs after the reload is requested; it only touches this object, which the reload
        // replaces.
        gameOverDisplayed = false;
    }
    // Show Rewarded video ad
    public void ShowRewardedAd()
    {
        // If the placement is not ready the click does nothing and the panel stays open.
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
    }

    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                onContinue();
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                // Skipping the ad ends the run with a full restart instead of a continue.
                ResetScene();
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                var text = ContinueButton.GetComponentInChildren<Text>();
                // Failure leaves game over in place so the player can still press Reset.
                text.text = "Ads Unavailable";
                break;
        }
    }

    public void BananaScored()
    {
        // The first barrel catch only arms scoring, so the starting barrel gives no point; e.g.
        // start, then two catches make the score 1.
        if (RunScore)
        {
            Score++;
            ScoreText.text = "SCORE: " + Score.ToString();
        }
        else if (!GameOver)
        {
            RunScore = true;
        }
    }

}
