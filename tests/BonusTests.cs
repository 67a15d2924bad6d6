/*
 * Checks what the bonus prefabs held by GameManager do when the paddle catches them or when they
 * are left falling. Each test opens a level with GameTest's Play, which also launches the ball,
 * then spawns bonuses at chosen points and advances the engine with Engine.Step or RunUntil. The
 * effects are read back from GameManager, LevelsManager, the ball's BallScript and the bricks'
 * colliders. Timed effects are measured in engine steps, so the step counts below are how long the
 * game is expected to keep each effect.
 */
using UnityEngine;
using Xunit;

public class BonusTests : GameTest
{
    /// <summary>
    /// Level 1 is expected to start the hit limit at 30, so the rows say Live adds 5 to the limit
    /// (35) and no points, while Star and SuperStar add 100 and 200 points and leave the limit
    /// alone.
    /// </summary>
    [Theory]
    [InlineData("Live", 0, 35)]
    [InlineData("Star", 100, 30)]
    [InlineData("SuperStar", 200, 30)]
    public void CaughtBonusAddsScoreOrLimit(string bonus, int score, int limit)
    {
        Play(1);
        // Attribute arguments must be constants, so each row carries a name and this chain turns
        // it into the matching GameManager prefab.
        Catch(bonus == "Live" ? Game.BLive : bonus == "Star" ? Game.BStar : Game.BSuperStar);
        Assert.Equal((score, limit), (Game.Score, Levels.LimitLevel));
    }

    [Fact]
    public void LargePaddleAndFireBallLastTheirTime()
    {
        Play(4);
        GameObject[] bricks = Bricks(Block_Script.TypeBrick.green);
        Catch(Game.BScale, Game.BFireball);
        Assert.Equal(1.4f, Game.paddle.transform.localScale.x);
        Assert.True(Game.ball.GetComponent<BallScript>().isFireBall);
        // The fireball turns the colliders of breakable green bricks into triggers so the ball
        // passes through them, while the block brick on level 4 keeps a solid collider.
        Assert.All(bricks, b => Assert.True(b.GetComponent<BoxCollider2D>().isTrigger));
        Assert.False(Bricks(Block_Script.TypeBrick.block)[0].GetComponent<BoxCollider2D>().isTrigger);

        // ShowPause is called once and never again, so the rest of the test runs paused: the
        // fireball is expected to end within 500 steps and the large paddle between 500 and 1750
        // steps, going back to its 1.1 scale, so these timers keep running during a pause.
        Engine.Find<UiManager>().ShowPause();
        Engine.Step(500);
        Assert.False(Game.ball.GetComponent<BallScript>().isFireBall);
        Assert.All(bricks, b => Assert.False(b.GetComponent<BoxCollider2D>().isTrigger));
        Assert.Equal(1.4f, Game.paddle.transform.localScale.x);
        Engine.Step(1250);
        Assert.Equal(1.1f, Game.paddle.transform.localScale.x);
    }

    [Fact]
    public void FallingBonusesMoveOnlyWhilePlayingAndGoWhenTheLevelEnds()
    {
        Play(1);
        GameObject star = Object.Instantiate(Game.BStar, new Vector3(2, 0), Quaternion.identity);
        Engine.Step(10);
        // A star made at y 0 is at -0.4 after 10 steps, which is 0.04 a step; the same 10 steps
        // with the game paused leave it there, and the second ShowPause resumes play.
        Assert.Equal(-0.4f, star.transform.position.y, 3);
        UiManager ui = Engine.Find<UiManager>();
        ui.ShowPause();
        Engine.Step(10);
        Assert.Equal(-0.4f, star.transform.position.y, 3);
        ui.ShowPause();
        // The paddle sits at y -4, so a ball sent down from -4.7 is lost; with only one ball in
        // play this is expected to lose within 3 steps, and the falling star goes with the level.
        Drop(Game.ball, -1.5f, -4.7f);
        Engine.Step(3);
        Assert.Equal(GameManager.GameState.Lose, Game.CurrentGameState);
        Assert.True(star == null);

        // Play reloads the Game scene for a second round; breaking every brick wins, and a star
        // spawned after that load is removed as well.
        Play(1);
        star = Object.Instantiate(Game.BStar, new Vector3(2, 0), Quaternion.identity);
        foreach (GameObject brick in GameObject.FindGameObjectsWithTag("Brick"))
            Hit(brick);
        Engine.Step();
        Assert.Equal(GameManager.GameState.Won, Game.CurrentGameState);
        Assert.True(star == null);
    }

    [Fact]
    public void FloatingScoreRisesFadesAndGoesAndParticlesRestartAFrameLater()
    {
        Play(1);
        Catch(Game.BStar, Game.BFireball);
        var particles = Scenes.Get<GameObject>(Game.ball.GetComponent<BallScript>(), "fireBall").GetComponent<ParticleSystem>();
        // The fireball's particles are off in the frame the bonus is caught and are expected to be
        // emitting and playing one step later.
        Assert.False(particles.enableEmission);
        TextScoreScript label = Engine.Find<TextScoreScript>();
        // The floating label shows the Star's 100 points.
        Assert.Equal("100", label.GetComponent<TextMesh>().text);
        float start = label.transform.position.y;

        Engine.Step();
        Assert.True(particles.enableEmission && particles.isPlaying);
        Engine.Step(49);
        // After 50 steps in all the label has risen 0.2 and its alpha is 0.49; RunUntil then gives
        // it at most 60 more steps to be destroyed.
        Assert.Equal(start + 0.2f, label.transform.position.y, 3);
        Assert.Equal(0.49f, label.GetComponent<TextMesh>().color.a, 3);
        Assert.True(Engine.RunUntil(() => label == null, 60));
    }
}
