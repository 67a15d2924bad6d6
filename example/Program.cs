/*
 * Plays the game once as a person would, doing the engine's part: loads the Start scene, taps
 * Play, taps level 1 on the map and Play, launches the ball with Space and keeps the paddle under
 * it with the mouse until the level is won or lost, then goes back to the map. Each line it prints
 * is read from what a screen shows; the engine's log goes to standard error.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

Scenes.Register();
Application.LoadLevel("Start");
Engine.Step(3);
Engine.Find<StartMenu>().GoMap();
Engine.RunUntil(() => Engine.scene == "Map", 100);
Engine.Step(2);
PrintMap();

Map_Manager map = Engine.Find<Map_Manager>();
map.OnClickLevels(map.LevelsButtons.First(b => b.GetComponent<Level>().LevelNumber == 1).gameObject);
Console.WriteLine($"Level {map.levelText.text}: target {map.targetScore.text}");
map.PlayGame();
Engine.RunUntil(() => Engine.scene == "Game", 100);
Engine.Step(2);
UiManager ui = Engine.Find<UiManager>();
Console.WriteLine($"Game: level {Shown("_level")}, limit {Shown("_limit")}, score {Shown("_score")}");

GameManager game = GameManager.Instance;
var random = new System.Random(7);
Input.PressKey(KeyCode.Space);
for (int frame = 0; frame < 30000 && !Over(); frame++)
{
    GameObject lowest = GameObject.FindGameObjectsWithTag("Ball").OrderBy(b => b.transform.position.y).FirstOrDefault();
    if (lowest != null)
        Input.mousePosition = Scenes.MouseOver(lowest.transform.position.x + (float)(random.NextDouble() - 0.5) * 0.6f);
    Engine.Step();
}
if (game.CurrentGameState == GameManager.GameState.Won)
{
    Engine.RunUntil(() => Shown("_winScore") == game.Score.ToString(), 1000);
    int stars = new[] { "_winStar1", "_winStar2", "_winStar3" }.Count(s => Scenes.Get<Image>(ui, s).gameObject.active);
    Console.WriteLine($"Won: score {Shown("_winScore")}, {stars} stars");
}
else if (game.CurrentGameState == GameManager.GameState.Lose)
{
    Engine.Step(2);
    Console.WriteLine($"Lost: score {Shown("_loseScore")}, bricks {Shown("_loseBricks")}");
}
else
    Console.WriteLine($"Still playing: score {Shown("_score")}, limit {Shown("_limit")}");

ui.GoMap();
Engine.RunUntil(() => Engine.scene == "Map", 100);
Engine.Step(2);
PrintMap();

bool Over() => game.CurrentGameState == GameManager.GameState.Won || game.CurrentGameState == GameManager.GameState.Lose;

string Shown(string field) => Scenes.Get<Text>(ui, field).text;

// The gold label and every level button of the map: its number, stars, or lock.
static void PrintMap()
{
    Map_Manager map = Engine.Find<Map_Manager>();
    Transform all = map.allLevels.transform;
    var levels = Enumerable.Range(0, all.childCount).Select(i => all.GetChild(i).GetComponent<Level>()).OrderBy(l => l.LevelNumber);
    var shown = levels.Select(l => l.GetComponentInChildren<Text>().text == ""
        ? $"{l.LevelNumber} locked"
        : $"{l.LevelNumber} open, {new[] { l.star1, l.star2, l.star3 }.Count(s => s.gameObject.active)} stars");
    Console.WriteLine($"Map: gold {map.Gold.text}; {string.Join("; ", shown)}");
}
