/*
 * Drives the lobby menus: it switches between the main, difficulty and ranking canvases, loads the
 * Game scene and quits the application. The static Difficulty string outlives the scene load, and
 * the game's scripts read it to tune speeds, spawn rates, rotation and the record key. It must
 * therefore be set before GameStart.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    public GameObject MainMenuCanvas;
    public GameObject DifficultyCanvas;
    public GameObject RankingCanvas;
    public Text EasyRecord;
    public Text NormalRecord;
    public Text HardRecord;
    public Text ExtremeRecord;

    private float easyRecord;
    private float normalRecord;
    private float hardRecord;
    private float extremeRecord;

    public static string Difficulty;

    // Start is called before the first frame update
    void Start()
    {
        // Best times are read once here, under the same difficulty keys GameManager saves to, and
        // a key that was never saved reads as 0.
        easyRecord = PlayerPrefs.GetFloat("Easy");
        normalRecord = PlayerPrefs.GetFloat("Normal");
        hardRecord = PlayerPrefs.GetFloat("Hard");
        extremeRecord = PlayerPrefs.GetFloat("Extreme");
    }

    // 난이도 선택 에서는 해당 버튼 객체를 비활성화하고 난이도 캔버스를 활성화함.
    public void DifficultySelection()
    {
        MainMenuCanvas.SetActive(false);
        DifficultyCanvas.SetActive(true);
    }

    // 본 게임 시작
    public void GameStart()
    {
        SceneManager.LoadScene("Game");
    }

    public void Easy()
    {
        Difficulty = "Easy";
    }

    public void Normal()
    {
        Difficulty = "Normal";
    }

    public void Hard()
    {
        Difficulty = "Hard";
    }

    public void Extreme()
    {
        Difficulty = "Extreme";
    }

    public void Ranking()
    {
        MainMenuCanvas.SetActive(false);
        RankingCanvas.SetActive(true);
        // Casting truncates the time, so 15.9 seconds shows as 15.
        EasyRecord.text = ((int)easyRecord).ToString();
        NormalRecord.text = ((int)normalRecord).ToString();
        HardRecord.text = ((int)hardRecord).ToString();
        ExtremeRecord.text = ((int)extremeRecord).ToString();
    }

    // 게임 종료
    public void GameQuit()
    {
        Application.Quit();
    }

    // 활성화된 캔버스 객체를 비활성화, 메인 메뉴 캔버스 객체를 활성화
    public void Back()
    {
        MainMenuCanvas.SetActive(true);
        DifficultyCanvas.SetActive(false);
        RankingCanvas.SetActive(false);
    }
}
