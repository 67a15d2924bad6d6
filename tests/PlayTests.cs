/*
 * Checks the play of a level in the Game scene: what a level file sets up, bricks hit by the ball,
 * the hit limit, winning and losing, the rewarded continue, the HUD, pausing and the paddle. Each
 * test picks the level through the CurrentLevel key before loading Game, or through Play, which
 * also launches the ball. Hit and Drop from GameTest place the ball and give it a velocity, then
 * the engine is stepped, and results are read from GameManager, LevelsManager, PlayerPrefs and the
 * Text fields of UiManager.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Type = Block_Script.TypeBrick;

public class PlayTests : GameTest
{
    [Fact]
    public void LevelFileSetsLimitStarScoresAndBricks()
    {
        PlayerPrefs.SetInt("CurrentLevel", 6);
        Load("Game");

        Assert.Equal((45, 500, 1000, 1500), (Levels.LimitLevel, Levels.TargetStar1, Levels.TargetStar2, Levels.TargetStar3));
        var types = GameObject.FindGameObjectsWithTag("Brick").GroupBy(b => b.GetComponent<Block_Script>().CurrentType).ToDictionary(g => g.Key, g => g.Count());
        var expected = new Dictionary<Type, int>
        {
            [Type.gold] = 2, [Type.silver] = 4, [Type.bronze] = 6, [Type.block] = 2, [Type.blue] = 4, [Type.green] = 4,
            [Type.white] = 4, [Type.purple] = 10, [Type.red] = 5, [Type.yellow] = 4,
        };
        Assert.Equal(expected, types);
        // The ten types add up to 45 bricks, but bricksNumber is 43: the two block bricks, which
        // hits never break, are left out of the count. The level's limit is also saved under
        // TargetLevel6.
        Assert.Equal(43, Game.bricksNumber);
        Assert.Equal(45, PlayerPrefs.GetInt("TargetLevel6"));
    }

    [Fact]
    public void BallHitsStepMetalBricksDownAndBreakPlainOnes()
    {
        PlayerPrefs.SetInt("CurrentLevel", 4);
        Load("Game");
        MouseAt(0);
        // Before launch the ball is a child of the paddle; Space frees it, gives it an upward
        // velocity and turns its physics on.
        Assert.Equal(Game.paddle.transform, Game.ball.transform.parent);
        Input.PressKey(KeyCode.Space);
        Engine.Step();
        Assert.Equal(GameManager.GameState.Playing, Game.CurrentGameState);
        Assert.Null(Game.ball.transform.parent);
        Assert.True(Body.velocity.y > 0 && !Body.isKinematic);

        GameObject gold = Bricks(Type.gold)[0];
        var steps = new List<(Type, int)>();
        // Each hit records the brick's new type and the points it gave: gold to silver for 100,
        // silver to bronze for 50, bronze to other for 30; the fourth hit destroys it for 20 and
        // lowers bricksNumber by one.
        for (int hit = 0; hit < 3; hit++)
        {
            int score = Game.Score;
            Hit(gold);
            steps.Add((gold.GetComponent<Block_Script>().CurrentType, Game.Score - score));
        }
        Assert.Equal(new[] { (Type.silver, 100), (Type.bronze, 50), (Type.other, 30) }, steps);
        int bricks = Game.bricksNumber, before = Game.Score;
        Hit(gold);
        Assert.True(gold == null);
        Assert.Equal((bricks - 1, before + 20), (Game.bricksNumber, Game.Score));

        // A hit on a block neither removes it nor scores, so bricksNumber stays one below the
        // count taken before the gold brick's last hit.
        GameObject block = Bricks(Type.block)[0];
        before = Game.Score;
        Hit(block);
        Assert.True(block != null);
        Assert.Equal((bricks - 1, before), (Game.bricksNumber, Game.Score));
    }

    [Fact]
    public void PaddleHitsSpendTheLimitAndTheLastBallOnTheFloorLoses()
    {
        Play(1);
        // From -3.4 the falling ball lands on the paddle at y -4, and one bounce takes the limit
        // from 30 to 29. RunUntil's result is not asserted; the limit check shows whether the
        // bounce came.
        Drop(Game.ball, 0, -3.4f);
        Engine.RunUntil(() => Body.velocity.y > 0, 20);
        Assert.Equal(29, Levels.LimitLevel);

        // The test raises CountBalls itself after copying the ball, so two balls are counted.
        GameObject second = Object.Instantiate(Game.ball, new Vector3(2, 0), Quaternion.identity);
        Game.CountBalls++;
        // Losing the first ball is expected to drop the count to 1, keep the game Playing and
        // point Game.ball at the copy; losing that one too ends in Lose.
        Drop(Game.ball, -1.5f, -4.7f);
        Engine.Step(3);
        Assert.Equal((GameManager.GameState.Playing, 1), (Game.CurrentGameState, Game.CountBalls));
        Assert.Equal(second, Game.ball);
        Drop(second, 1.5f, -4.7f);
        Engine.Step(3);
        Assert.Equal(GameManager.GameState.Lose, Game.CurrentGameState);
    }

    [Fact]
    public void LastBrickWinsSavesProgressAndShowsTheCountedScore()
    {
        Play(1);
        Catch(Game.BStar);
        foreach (GameObject brick in GameObject.FindGameObjectsWithTag("Brick"))
            Hit(brick);
        Engine.Step();
        Assert.Equal(GameManager.GameState.Won, Game.CurrentGameState);
        // 220 is the Star's 100 plus level 1's six bricks at 20 points each.
        Assert.Equal(220, Game.Score);
        // Key "1" holds the level's saved star value (4); key "2" is set to 1 for the next level,
        // its limit 35 is saved under TargetLevel2 and CurrentLevel moves on to 2.
        Assert.Equal(4, PlayerPrefs.GetInt("1"));
        Assert.Equal((1, 35, 2), (PlayerPrefs.GetInt("2"), PlayerPrefs.GetInt("TargetLevel2"), PlayerPrefs.GetInt("CurrentLevel")));

        Assert.True(Ui<GameObject>("_winCanvas").active);
        // The win score counts up on screen, so RunUntil allows 200 steps for it to reach 220;
        // that passes level 1's top target of 200 (the slider's maximum), so all three stars show.
        Assert.True(Engine.RunUntil(() => Shown("_winScore") == "220", 200));
        Assert.Equal(new[] { true, true, true }, new[] { "_winStar1", "_winStar2", "_winStar3" }.Select(s => Ui<Image>(s).gameObject.active));

        // NextLevel loads the next level, and two steps later the HUD shows level 2 with its limit
        // of 35.
        Engine.Find<UiManager>().NextLevel();
        Engine.Step(2);
        Assert.Equal(("2", "35"), (Shown("_level"), Shown("_limit")));
    }

    [Theory]
    [InlineData(4, 6, 4, 2)]
    [InlineData(2, 1, 3, 1)]
    public void WinningNeverLowersStarsNorMovesPastTheLastLevel(int savedStars, int maxLevel, int starsAfter, int currentAfter)
    {
        // With no bonus this win scores 120. The first row's saved 4 stays above what the win
        // earns, the second row's 2 rises to 3, and with maxLevel 1 winning level 1 leaves
        // CurrentLevel at 1 instead of moving it to 2.
        PlayerPrefs.SetInt("1", savedStars);
        Play(1);
        Game.maxLevel = maxLevel;
        foreach (GameObject brick in GameObject.FindGameObjectsWithTag("Brick"))
            Hit(brick);
        Engine.Step();
        Assert.Equal((starsAfter, currentAfter), (PlayerPrefs.GetInt("1"), PlayerPrefs.GetInt("CurrentLevel")));
    }

    [Fact]
    public void LimitBelowZeroLosesAndARewardedVideoContinuesOnce()
    {
        Load("Start");
        Play(1);
        // At limit 0 one paddle bounce takes the limit below zero, which is expected to lose
        // within 6 steps and remove every ball.
        Levels.LimitLevel = 0;
        Drop(Game.ball, 0, -3.4f);
        Engine.Step(6);
        Assert.Equal(GameManager.GameState.Lose, Game.CurrentGameState);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Ball"));
        Assert.True(Ui<GameObject>("_loseCanvas").active);
        // The lose screen shows the score 0, the first target 60 and the bricks left as "6  / 6",
        // with two spaces.
        Assert.Equal(("0", "60", "6  / 6"), (Shown("_loseScore"), Shown("_loseTarget"), Shown("_loseBricks")));
        Assert.True(Ui<Button>("_rewardButton").gameObject.active);

        UiManager ui = Engine.Find<UiManager>();
        // The first continue: the video plays through and the success panel shows; AgainLevel
        // keeps the scene, sets the state to Again with a limit of 3 and puts the ball back on the
        // paddle.
        ui.ShowRewarded();
        Assert.True(Ui<GameObject>("_rewardCanvas").active && Ui<GameObject>("_rewardSuccsess").active);
        ui.AgainLevel();
        Assert.Equal((GameManager.GameState.Again, 3), (Game.CurrentGameState, Levels.LimitLevel));
        Assert.Equal(Game.paddle.transform, Game.ball.transform.parent);

        Input.SetTouch(TouchPhase.Began, Vector2.zero);
        Engine.Step();
        Input.ClearTouches();
        Input.PressKey(KeyCode.Space);
        Engine.Step();
        Drop(Game.ball, 1.5f, -4.7f);
        Engine.Step(3);
        Assert.Equal(GameManager.GameState.Lose, Game.CurrentGameState);
        GameManager first = Game;
        // After the second loss the video is shown twice and AgainLevel now reloads the level: the
        // old GameManager is destroyed and the new one starts in Start with the full limit of 30,
        // so the continue with 3 hits is given only once.
        ui.ShowRewarded();
        ui.ShowRewarded();
        Assert.True(AdManager.Instance.Result);
        ui.AgainLevel();
        Engine.Step(2);
        Assert.True(first == null);
        Assert.Equal((GameManager.GameState.Start, 30), (Game.CurrentGameState, Levels.LimitLevel));
    }

    [Fact]
    public void HudFollowsThePlayAndPauseHoldsIt()
    {
        Play(1);
        GameObject[] bricks = GameObject.FindGameObjectsWithTag("Brick");
        // At 0 points the target shows the first star's 60, and the slider runs up to 200.
        Assert.Equal(("0", "60", 200f), (Shown("_score"), Shown("_target"), Ui<Slider>("_sliderBar").maxValue));
        for (int i = 0; i < 4; i++)
            Hit(bricks[i]);
        Engine.Step();
        // Four bricks at 20 make 80: the slider follows the score, the target moves on to the next
        // star's 120 and only the first star is lit.
        Assert.Equal(("80", 80f, "120"), (Shown("_score"), Ui<Slider>("_sliderBar").value, Shown("_target")));
        Assert.Equal(new[] { true, false, false }, new[] { "_star1", "_star2", "_star3" }.Select(s => Ui<Image>(s).gameObject.active));
        // The limit label is refreshed from LevelsManager on the next step.
        Levels.LimitLevel = 12;
        Engine.Step();
        Assert.Equal("12", Shown("_limit"));

        UiManager ui = Engine.Find<UiManager>();
        // The first ShowPause pauses, holding the ball's position and the score through 20 steps;
        // the second call resumes play and hides the pause canvas.
        ui.ShowPause();
        Engine.Step();
        Vector3 held = Game.ball.transform.position;
        Engine.Step(20);
        Assert.Equal((GameManager.GameState.Pause, held, 80), (Game.CurrentGameState, Game.ball.transform.position, Game.Score));
        Assert.True(Ui<GameObject>("_pauseCanvas").active);
        ui.ShowPause();
        Engine.Step();
        Assert.Equal(GameManager.GameState.Playing, Game.CurrentGameState);
        Assert.NotEqual(held, Game.ball.transform.position);
        Assert.False(Ui<GameObject>("_pauseCanvas").active);

        // GoMap loads the Map scene, which takes effect on the next step.
        ui.GoMap();
        Engine.Step();
        Assert.Equal("Map", Engine.scene);
    }

    [Fact]
    public void ThirdBlockHitWithoutThePaddleRedirectsTheBallAndLetsItThroughForAMoment()
    {
        Play(4);
        GameObject block = Bricks(Type.block)[0];
        var collider = block.GetComponent<BoxCollider2D>();
        Hit(block);
        Hit(block);
        // Two block hits, then a paddle bounce, then a third hit leave the block solid: the bounce
        // starts the count of hits again.
        Drop(Game.ball, 0, -3.4f);
        Engine.RunUntil(() => Body.velocity.y > 0, 20);
        Hit(block);
        Engine.Step();
        Assert.False(collider.isTrigger);

        // Hits four and five make three since the last bounce, so the ball is sent off with x
        // velocity above 0 and the block becomes a trigger, solid again within 20 steps.
        Hit(block);
        Hit(block);
        Engine.Step();
        Assert.True(Body.velocity.x > 0);
        Assert.True(collider.isTrigger);
        Engine.Step(20);
        Assert.False(collider.isTrigger);
    }

    [Fact]
    public void PaddleSendsTheBallAwayFromItsCentre()
    {
        Play(1);
        Drop(Game.ball, 0.3f, -3.4f);
        Engine.RunUntil(() => Body.velocity.y > 0, 20);
        Vector2 right = Body.velocity;
        Drop(Game.ball, -0.2f, -3.4f);
        Engine.RunUntil(() => Body.velocity.y > 0, 20);
        Vector2 left = Body.velocity;

        // The ball leaves in the direction of (offset from the paddle's centre, 0.25) at speed 5:
        // an offset of 0.3 gives about (3.84, 3.20), a ratio of 1.2, and -0.2 gives a ratio of
        // -0.8.
        Assert.Equal(0.3f / 0.25f, right.x / right.y, 2);
        Assert.Equal(-0.2f / 0.25f, left.x / left.y, 2);
        Assert.Equal(5f, (float)System.Math.Sqrt(right.x * right.x + right.y * right.y), 3);
    }

    [Theory]
    [InlineData(-9, false, -2.2625f)]
    [InlineData(9, false, 2.2625f)]
    [InlineData(-9, true, -2.1125f)]
    public void PaddleStaysBetweenTheWalls(float mouseX, bool large, float expectedX)
    {
        // A Paddle key of 1 gives the large paddle. The rows fit a wall limit of 2.8125 less half
        // the paddle's x scale: 2.8125 - 0.55 = 2.2625 at scale 1.1 and 2.8125 - 0.7 = 2.1125 at
        // 1.4, with the height staying at -4.
        PlayerPrefs.SetInt("Paddle", large ? 1 : 0);
        Play(1);
        MouseAt(mouseX);
        Engine.Step();
        Assert.Equal(expectedX, Game.paddle.transform.position.x, 3);
        Assert.Equal(-4, Game.paddle.transform.position.y, 3);
    }
}
