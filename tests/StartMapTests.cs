/*
 * Exercises the Start, Map and Game scenes through the GameTest harness: each test loads a scene,
 * advances frames with Engine.Step, and reads results from PlayerPrefs, components found with
 * Engine.Find and private fields read with Scenes.Get. The tests cover the first-launch gold and
 * reminders, map buttons built from saved progress, touch-drag camera scrolling, and the sound and
 * music toggles that carry across scenes.
 */
using System.Linq;
using Assets.SimpleAndroidNotifications;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartMapTests : GameTest
{
    [Fact]
    public void FirstLaunchGrantsGoldOnceQueuesRemindersAndShowsTheLogo()
    {
        Load("Start");
        Assert.Equal((12, 3), (PlayerPrefs.GetInt("Gold"), NotificationManager.Pending.Count));
        Assert.All(NotificationManager.Pending, n => Assert.Equal("Your Daily bonus is waiting for you.", n.Message));
        GameObject logo = Engine.Find<LogoScript>().gameObject;
        // The logo must still be shown after 95 frames and gone by frame 100.
        Engine.Step(95);
        Assert.True(logo.active);
        Engine.Step(5);
        Assert.False(logo.active);

        // Reloading Start after changing Gold must leave the 5 in place and keep three reminders,
        // not six, so both the gold grant and the reminders happen only once.
        PlayerPrefs.SetInt("Gold", 5);
        Load("Start");
        Assert.Equal((5, 3), (PlayerPrefs.GetInt("Gold"), NotificationManager.Pending.Count));
        Assert.Null(Engine.Find<LogoScript>());

        Engine.Find<StartMenu>().GoMap();
        Engine.Step();
        Assert.Equal("Map", Engine.scene);
    }

    /// <summary>
    /// Describes each level button as "number:label:lit stars:enabled", sorted by LevelNumber; for
    /// example "2:2:1:True" is level 2, labelled 2, with one star lit and the button enabled.
    /// </summary>
    static string[] Buttons()
    {
        Transform all = Engine.Find<Map_Manager>().allLevels.transform;
        return Enumerable.Range(0, all.childCount).Select(i => all.GetChild(i).GetComponent<Level>()).OrderBy(l => l.LevelNumber).Select(l =>
            $"{l.LevelNumber}:{l.GetComponentInChildren<Text>().text}:{new[] { l.star1, l.star2, l.star3 }.Count(s => s.gameObject.active)}:{l.GetComponent<Button>().enabled}").ToArray();
    }

    [Fact]
    public void MapButtonsFollowProgressAndALevelTapFillsThePlayPanel()
    {
        PlayerPrefs.SetInt("Gold", 12);
        // Per the expected strings, a saved value of 4 lights three stars, 2 lights one and 1
        // lights none but still unlocks the level; levels with no key are locked and unlabelled.
        PlayerPrefs.SetInt("1", 4);
        PlayerPrefs.SetInt("2", 2);
        PlayerPrefs.SetInt("3", 1);
        PlayerPrefs.SetInt("TargetLevel2", 35);
        Load("Map");
        Map_Manager map = Engine.Find<Map_Manager>();
        Assert.Equal(new[] { "1:1:3:True", "2:2:1:True", "3:3:0:True", "4::0:False", "5::0:False", "6::0:False" }, Buttons());
        Transform all = map.allLevels.transform;
        // The fifth button sits 10 units above the first, compared to three decimal places.
        Assert.Equal(all.GetChild(0).position.y + 10, all.GetChild(4).position.y, 3);
        Assert.Equal("12", map.Gold.text);
        Assert.False(Scenes.Get<GameObject>(map, "_rateUsButton").active);

        // Tapping level 2 fills the panel with its number, the TargetLevel2 score and the same
        // single star as its button.
        map.OnClickLevels(map.LevelsButtons[1].gameObject);
        Assert.True(map.playPanel.active);
        Assert.Equal(("2", "35"), (map.levelText.text, map.targetScore.text));
        Assert.Equal(new[] { true, false, false }, new[] { map.star1, map.star2, map.star3 }.Select(s => s.gameObject.active));
        map.PlayGame();
        Engine.Step(2);
        Assert.Equal(("Game", 2), (Engine.scene, PlayerPrefs.GetInt("CurrentLevel")));
        Assert.Equal("2", Shown("_level"));

        // Unlocking level 6, the last one, is what shows the rate-us button.
        PlayerPrefs.SetInt("6", 1);
        Load("Map");
        Assert.True(Scenes.Get<GameObject>(Engine.Find<Map_Manager>(), "_rateUsButton").active);
        Assert.Equal("6:6:0:True", Buttons()[5]);
    }

    [Fact]
    public void TouchDragScrollsTheMapBetweenItsEndsUnlessAPanelIsOpen()
    {
        Load("Map");
        Transform camera = Camera.main.transform;
        // Sends one Began touch at the first y, then a Moved touch for each later y, and records
        // the camera height after each move.
        float[] Drag(params float[] fingerY)
        {
            Input.SetTouch(TouchPhase.Began, new Vector2(500, fingerY[0]));
            Engine.Step();
            return fingerY.Skip(1).Select(y =>
            {
                Input.SetTouch(TouchPhase.Moved, new Vector2(500, y));
                Engine.Step();
                return camera.position.y;
            }).ToArray();
        }
        // A 50-pixel downward drag raises the camera 5 units; 200 pixels would give 20, but it
        // stops at the top end, 12; dragging above the start would go negative, but it stops at 0.
        Assert.Equal(new[] { 5f, 12f, 0f }, Drag(1000, 950, 800, 1100));
        Assert.Equal((0f, -10f), (camera.position.x, camera.position.z));

        Engine.Find<Map_Manager>().ShowCloseSettings();
        // With the settings panel open, the same drag leaves the camera at 0.
        Assert.Equal(new[] { 0f }, Drag(1000, 900));
    }

    [Fact]
    public void SoundAndMusicTogglesFlipTheSavedChoiceTheMuteAndTheSprite()
    {
        Load("Start");
        SoundManager sound = SoundManager.Instance;
        AudioSource music = Scenes.Get<AudioSource>(sound, "_audio"), effects = Scenes.Get<AudioSource>(sound, "_audioSound");
        (int, int, bool, bool) State() => (PlayerPrefs.GetInt("SoundOn"), PlayerPrefs.GetInt("MusicOn"), effects.mute, music.mute);
        string Sprites(object screen) =>
            Scenes.Get<Button>(screen, "_soundButton").image.sprite.name + " " + Scenes.Get<Button>(screen, "_musicButton").image.sprite.name;

        Load("Map");
        Map_Manager map = Engine.Find<Map_Manager>();
        // The toggles write 1 for off: both prefs become 1 and both sources are muted.
        Assert.Equal("_soundOn _musicOn", Sprites(map));
        map.SoundClick();
        map.MusicClick();
        Assert.Equal((1, 1, true, true), State());
        Assert.Equal("_soundOff _musicOff", Sprites(map));

        // The Game scene's UI reads the saved choice, and toggling there sets both back to 0 and
        // unmutes.
        Load("Game");
        UiManager ui = Engine.Find<UiManager>();
        Assert.Equal("_soundOff _musicOff", Sprites(ui));
        ui.SoundClick();
        ui.MusicClick();
        Assert.Equal((0, 0, false, false), State());
        Assert.Equal("_soundOn _musicOn", Sprites(ui));

        Load("Start");
        // Reloading Start keeps the one original SoundManager rather than adding a second.
        Assert.Equal(new[] { sound }, Engine.FindAll<SoundManager>());
    }
}
