/*
 * Tracks one run's survival time and shows it each frame, then on EndGame stops the timer, shows
 * the game-over text and saves a best time per difficulty. The public isGameOver flag is the
 * shared state that other scripts poll. After game over, pressing R calls Restart, which clears
 * the flag and revives the player.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    static GameManager _instance = null;
    public static GameManager Instance
    {
        get
        {
            if (_instance)
            {
                _instance = FindObjectOfType(typeof(GameManager)) as GameManager;
            }

            return _instance;
        }
    }

    public GameObject player;
    public GameObject gameoverText;
    public Text timeText;
    public Text recordText;

    public bool isGameOver = false;

    private float surviveTime;

    /// <summary>
    /// Keeps the first instance as _instance, and a later GameManager destroys its own object.
    /// </summary>
    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }

        else if (_instance != this)
        {
            Destroy(gameObject);
        }
    }

    private void Start()
    {
        surviveTime = 0;
        isGameOver = false;
    }

    void Update()
    {
        if (!isGameOver)
        {
            surviveTime += Time.deltaTime;
            timeText.text = "Time : " + (int)surviveTime;
        }

        else
        {
            if (Input.GetKeyDown(KeyCode.R))
            {
                Restart();
            }
        }
    }

    public void EndGame()
    {
        isGameOver = true;
        gameoverText.SetActive(true);

        // The key is the difficulty string, and GetFloat gives 0 when no record exists yet. For
        // example, with a best of 12.7 and a survival time of 15.3, it stores 15.3 and shows "Best
        // Time : 15".
        float bestTime = PlayerPrefs.GetFloat(UIManager.Difficulty);

        if (surviveTime > bestTime)
        {
            bestTime = surviveTime;
            PlayerPrefs.SetFloat(UIManager.Difficulty, bestTime);
        }

        recordText.text = "Best Time : " + (int)bestTime;
    }

    public void Restart()
    {
        Rotator rotator = FindObjectOfType<Rotator>();
        // The flag must be false before RotateJudge runs, because Rotate checks it at once and
        // would stop on the spot.
        isGameOver = false;
        gameoverText.SetActive(false);
        surviveTime = 0f;
        rotator.RotateJudge();
        player.SetActive(true);
        player.transform.position = new Vector3(0, 1, 0);
    }

    public void Lobby()
    {
        SceneManager.LoadScene("Lobby");
    }
}
