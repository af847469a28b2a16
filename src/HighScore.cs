/*
 * Keeps one shared highest score: the first instance to wake becomes the static highScore and
 * loads the saved value, later instances destroy themselves, and a submitted score is saved only
 * when it beats the stored one.
 */
using UnityEngine;

public class HighScore : MonoBehaviour
{
    public int HighestScore = 0;
    public static HighScore highScore;

    void start() {
        DontDestroyOnLoad(gameObject);
        LoadHighScore();
    }

    void Awake() {
        if (highScore == null)
        {
            highScore = this;
            highScore.LoadHighScore();
        }
        else if (highScore != this) {
            Destroy(gameObject);
        }
    }

    public void SubmitNewPlayerScore(int newScore) {
        // A tie is not saved; only a strictly greater score replaces the stored one.
        if (newScore > highScore.HighestScore) {
            highScore.HighestScore = newScore;
            SaveHighScore();
        }
        }

    public int GetHighestPlayerScore() {
        return highScore.HighestScore;
    }

    private void LoadHighScore() {

        if (PlayerPrefs.HasKey("HighestScore")) {
            highScore.HighestScore = PlayerPrefs.GetInt("HighestScore");
        }
    }

    private void SaveHighScore() {
        PlayerPrefs.SetInt("HighestScore", highScore.HighestScore);
    }

}
