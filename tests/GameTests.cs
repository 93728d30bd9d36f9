/*
 * Drives the game through Program.Start and Program.Do the way a player would, then checks the
 * printed screen, components found with FindObjectOfType, and saved PlayerPrefs. The constructor
 * resets the shared static state so that each test begins with no objects, no save file, no quit
 * flag and centred axes. Open goes through the menu into the Game scene, and FirstBullet steps one
 * frame at a time until a bullet is active. Time.time is not reset, so tests compare differences
 * rather than absolute times.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The tests share the engine's static state, so they stay in this one class and run one at a
// time, each from a fresh start with no saved PlayerPrefs.
public class GameTests
{
    public GameTests()
    {
        // With no file, GetFloat reads 0 for every difficulty.
        File.Delete(PlayerPrefs.file);
        // ToList copies the list because Destroy removes from all; kept objects such as Music are
        // destroyed too, so one test's Music cannot leak into the next.
        GameObject.all.ToList().ForEach(UnityEngine.Object.Destroy);
        Application.hasQuit = false;
        // Axes persist until changed, so a leftover "move" would otherwise keep the player moving
        // in the next test.
        Input.axes.Clear();
    }

    /// <summary>
    /// Each click runs one frame; the GameStart frame loads and builds the Game scene and runs its
    /// Awake and Start, and Open returns that screen.
    /// </summary>
    static string Open(string difficulty)
    {
        Program.Start();
        Program.Do("click DifficultySelection");
        Program.Do("click " + difficulty);
        return Program.Do("click GameStart");
    }

    static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

    /// <summary>
    /// Ranges from -180 to 180, so a turn across ±180 would show as a jump of 360; the turns
    /// measured here start near 0.
    /// </summary>
    static float Angle(Transform t) => MathF.Atan2(t.forward.x, t.forward.z) * 180 / MathF.PI;

    // Waits frame by frame for the first bullet to be shot.
    static Bullet FirstBullet()
    {
        // At most 500 frames, that is 10 seconds of game time; null is returned if no bullet
        // appears.
        for (var i = 0; i < 500 && !Find<Bullet>(); i++)
        {
            Program.Do("wait 0.02");
        }
        return Find<Bullet>();
    }

    [Fact]
    public void DifficultySelectionAndBackSwitchTheMenus()
    {
        Program.Start();
        var screen = Program.Do("click DifficultySelection");
        Assert.Contains("[Extreme]", screen);
        Assert.DoesNotContain("[Ranking]", screen);
        screen = Program.Do("click Back");
        Assert.Contains("[Ranking]", screen);
        Assert.DoesNotContain("[Extreme]", screen);
    }

    [Fact]
    public void GameStartLoadsTheGameScene()
    {
        Assert.StartsWith("Game\n", Open("Extreme"));
        Assert.Equal("Extreme", UIManager.Difficulty);
    }

    [Fact]
    public void RankingShowsSavedBestTimesInWholeSeconds()
    {
        // The value is saved before the Lobby is built; 12.7 is expected to show as 12 (cut down,
        // not rounded), and an unsaved difficulty shows 0.
        PlayerPrefs.SetFloat("Hard", 12.7f);
        Program.Start();
        var screen = Program.Do("click Ranking");
        Assert.Contains("HardRecord: 12\n", screen);
        Assert.Contains("EasyRecord: 0\n", screen);
    }

    [Fact]
    public void GameQuitEndsTheLoop()
    {
        var output = new StringWriter();
        Console.SetOut(output);
        Console.SetIn(new StringReader("click GameQuit\nclick Ranking\n"));
        // Main prints the first screen and then reads commands; after GameQuit no frame runs and
        // "click Ranking" is never read, so no record labels are printed.
        Program.Main();
        Assert.Contains("[GameQuit]", output.ToString());
        Assert.DoesNotContain("EasyRecord", output.ToString());
    }

    [Fact]
    public void PlayerMovesWithTheAxesAtItsSpeed()
    {
        Open("Easy");
        var player = Find<PlayerController>().transform;
        Program.Do("move -1 0");
        Program.Do("wait 1");
        var start = player.position;
        Program.Do("wait 1");
        // The second "wait 1" is 50 frames; a distance of -8 at an axis of -1 means the Easy speed
        // of 8 units a second, compared to 2 decimal places.
        Assert.Equal(-8, player.position.x - start.x, 2);
        Assert.Equal(0, player.position.z - start.z, 2);
    }

    [Fact]
    public void TimeTextCountsWholeSeconds()
    {
        Open("Normal");
        // 45 frames (0.9 s) still shows 0; 55 frames (1.1 s) shows 1.
        Assert.Contains("timeText: Time : 0\n", Program.Do("wait 0.9"));
        Assert.Contains("timeText: Time : 1\n", Program.Do("wait 0.2"));
    }

    [Fact]
    public void SpawnersFirePooledBulletsAtThePlayerThatReturnAfterThreeSeconds()
    {
        Open("Normal");
        // Running along x at the bullets' speed, the player is never caught.
        Program.Do("move 1 0");
        var bullet = FirstBullet().transform;
        var aim = Find<PlayerController>().transform.position - bullet.position;
        // The forward vector scaled by the distance equals the vector to the player, so the bullet
        // was aimed at the player's position when it was found.
        Assert.True((bullet.forward * aim.magnitude - aim).magnitude < 0.01f);
        var start = bullet.position;
        Program.Do("wait 1");
        // 50 frames at the Normal bullet speed of 8 carry the bullet 8 units along its forward
        // vector.
        Assert.True((start + bullet.forward * 8 - bullet.position).magnitude < 0.01f);
        Program.Do("wait 1.8");
        Assert.True(bullet.gameObject.activeSelf);
        Program.Do("wait 0.4");
        // The bullet is still active at 2.8 s and gone by 3.2 s, so it returns at about 3 s,
        // placed under the pool.
        Assert.False(bullet.gameObject.activeSelf);
        Assert.Same(ObjectPooling.Instance.transform, bullet.parent);
    }

    [Theory]
    [InlineData("Easy", 0)]
    [InlineData("Normal", 0)]
    [InlineData("Hard", 60)]
    [InlineData("Extreme", 90)]
    public void FieldTurnsAtItsDifficultysSpeedUntilGameOver(string difficulty, float degreesPerSecond)
    {
        Open(difficulty);
        var level = Find<Rotator>().transform;
        var start = Angle(level);
        Program.Do("wait 0.5");
        // For example, Hard at 60° a second turns 30° in 0.5 s, compared to 1 decimal place; Easy
        // and Normal do not turn.
        Assert.Equal(degreesPerSecond / 2, Angle(level) - start, 1);
        Program.Do("wait 10");
        Assert.True(GameManager.Instance.isGameOver);
        var angle = Angle(level);
        Program.Do("wait 1");
        // After game over the field stops turning.
        Assert.Equal(angle, Angle(level));
    }

    [Fact]
    public void HitEndsTheGameAndKeepsOnlyTheBestTime()
    {
        Open("Normal");
        var screen = Program.Do("wait 10");
        var best = PlayerPrefs.GetFloat("Normal");
        Assert.True(best > 1);
        Assert.Contains("recordText: Best Time : " + (int)best + "\n", screen);
        PlayerPrefs.SetFloat("Normal", 100);
        Program.Do("key R");
        // Seeding 100 checks that the shorter time of the second game neither replaces the saved
        // best nor the best shown.
        Assert.Contains("recordText: Best Time : 100\n", Program.Do("wait 10"));
        Assert.Equal(100, PlayerPrefs.GetFloat("Normal"));
    }

    [Fact]
    public void RRestartsOnlyAfterGameOver()
    {
        Open("Hard");
        var player = Find<PlayerController>().gameObject;
        var level = Find<Rotator>().transform;
        Program.Do("move 1 0");
        Program.Do("wait 0.5");
        Program.Do("key R");
        // R before game over changes nothing: at the Hard speed of 7, half a second has carried
        // the player about 3.5 units.
        Assert.True(player.transform.position.x > 3);
        Program.Do("move 0 0");
        Program.Do("wait 10");
        var angle = Angle(level);
        var screen = Program.Do("key R");
        Assert.True(player.activeSelf);
        Assert.Equal(new Vector3(0, 1, 0), player.transform.position);
        Assert.DoesNotContain("recordText", screen);
        Assert.Contains("timeText: Time : 0\n", Program.Do("wait 0.1"));
        // After the restart the player is back at (0, 1, 0), the record is hidden, the timer reads
        // 0, and the field's angle differs from the one at game over.
        Assert.NotEqual(angle, Angle(level));
    }

    [Fact]
    public void LobbyButtonOnGameOverLoadsTheLobby()
    {
        Open("Easy");
        Program.Do("wait 10");
        Assert.StartsWith("Lobby\n", Program.Do("click Lobby"));
    }

    [Fact]
    public void MusicOutlivesTheGameSceneLoad()
    {
        // Music is listed in the Game screen because it is kept through the scene load and has a
        // component besides its Transform.
        Assert.Contains("  Music ", Open("Easy"));
    }

    [Theory]
    [InlineData("Easy", 8, 5, 0.24, 3.6)]
    [InlineData("Normal", 8, 8, 0.2, 3)]
    [InlineData("Hard", 7, 10, 0.16, 2.4)]
    [InlineData("Extreme", 5, 10, 0.12, 1.8)]
    public void DifficultySetsSpeedsAndSpawnIntervals(string difficulty, double playerSpeed, double bulletSpeed, double spawnMin, double spawnMax)
    {
        Open(difficulty);
        Assert.Equal(playerSpeed, Find<PlayerController>().speed);
        var spawner = Find<BulletSpawner>();
        // The spawn interval fields are not public, so they are read by reflection.
        float Field(string name) => (float)typeof(BulletSpawner).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(spawner);
        Assert.Equal(spawnMin, Field("spawnRateMin"), 3);
        Assert.Equal(spawnMax, Field("spawnRateMax"), 3);
        var bullet = FirstBullet();
        Program.Do("wait 0.02");
        Assert.Equal(bulletSpeed, bullet.GetComponent<Rigidbody>().velocity.magnitude, 3);
    }

    [Fact]
    public void PoolGrowsWhenEmptyAndTakesEveryBulletBackAtGameOver()
    {
        Open("Normal");
        var taken = Enumerable.Range(0, 31).Select(i => ObjectPooling.GetObject()).ToList();
        // 31 distinct objects mean the pool never handed out the same bullet twice.
        Assert.Equal(31, taken.Distinct().Count());
        Program.Do("wait 10");
        Assert.True(GameManager.Instance.isGameOver);
        // Find only sees active objects, so null means every bullet was deactivated; the next line
        // checks that each was also put back under the pool.
        Assert.Null(Find<Bullet>());
        Assert.All(taken, b => Assert.Same(ObjectPooling.Instance.transform, b.transform.parent));
    }
}
