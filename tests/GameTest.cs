using System.Linq;
using Assets.SimpleAndroidNotifications;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is one shared world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test from a new world: no objects, no saved values, time and input at zero, and
/// the scenes that the example builds. The helpers act as a player and read what screens show.
/// </summary>
public abstract class GameTest
{
    protected GameTest()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        RewardBasedVideoAd.Reset();
        NotificationManager.CancelAll();
        Scenes.Register();
    }

    protected static GameManager Game => GameManager.Instance;
    protected static LevelsManager Levels => LevelsManager.Instance;
    protected static Rigidbody2D Body => Game.ball.GetComponent<Rigidbody2D>();

    /// <summary>Loads a scene as the engine does, at the next frame, and runs its first frames.</summary>
    protected static void Load(string scene)
    {
        Application.LoadLevel(scene);
        Engine.Step(2);
    }

    /// <summary>Opens the level in the Game scene with the mouse at the middle, and launches the ball with Space.</summary>
    protected static void Play(int level)
    {
        PlayerPrefs.SetInt("CurrentLevel", level);
        Load("Game");
        MouseAt(0);
        Input.PressKey(KeyCode.Space);
        Engine.Step();
    }

    /// <summary>Moves the mouse over a point of the game's world, along x.</summary>
    protected static void MouseAt(float worldX) => Input.mousePosition = Scenes.MouseOver(worldX);

    protected static T Ui<T>(string field) => Scenes.Get<T>(Engine.Find<UiManager>(), field);

    protected static string Shown(string field) => Ui<Text>(field).text;

    protected static GameObject[] Bricks(Block_Script.TypeBrick type) =>
        GameObject.FindGameObjectsWithTag("Brick").Where(b => b.GetComponent<Block_Script>().CurrentType == type).ToArray();

    /// <summary>Sends the ball up into the brick from just below it, and steps until it hits.</summary>
    protected static void Hit(GameObject brick)
    {
        int score = Game.Score;
        Game.ball.transform.position = brick.transform.position + new Vector3(0, -0.45f);
        Body.velocity = new Vector2(0, 5);
        Assert.True(Engine.RunUntil(() => brick == null || Game.Score != score || Body.velocity.y < 0, 20));
    }

    /// <summary>Drops the ball from the height given, at x, onto what lies below.</summary>
    protected static void Drop(GameObject ball, float x, float y)
    {
        ball.transform.position = new Vector3(x, y);
        ball.GetComponent<Rigidbody2D>().velocity = new Vector2(0, -5);
    }

    /// <summary>Drops bonuses just above the paddle and steps until the paddle catches them.</summary>
    protected static void Catch(params GameObject[] prefabs)
    {
        GameObject[] bonuses = System.Array.ConvertAll(prefabs, p => Object.Instantiate(p, new Vector3(0, -3.3f), Quaternion.identity));
        Assert.True(Engine.RunUntil(() => System.Array.TrueForAll(bonuses, b => b == null), 30));
    }

    protected static GameObject Child(GameObject parent, string name)
    {
        Transform transform = parent.transform;
        return Enumerable.Range(0, transform.childCount).Select(i => transform.GetChild(i).gameObject).First(c => c.name == name);
    }
}
