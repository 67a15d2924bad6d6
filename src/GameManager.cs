/*
 * Runs one brick-breaker level as a singleton MonoBehaviour. Start loads the level through
 * LevelsManager, applies boosters bought earlier (flags in PlayerPrefs) and spawns a ball on the
 * paddle. Update drives a small state machine: Start waits for Space or a touch, Playing watches
 * for a win or a loss, and Again waits for a touch to return to Start. The public BallCollider,
 * PaddleCollider and FloorCollider methods take the object that was hit and update score,
 * LevelsManager.LimitLevel, the ball count and power-ups. The tracked ball, CountBalls and
 * bricksNumber are state shared by these handlers and the bonus-drop methods.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {


	//game states
	public enum GameState
	{
		Start,// 0
		Playing,//1
		Won,//2
		Lose,//3
		LostAllLives,//4
		Pause,//5
		Again,//6
		GoalAchieved,//7
		PlayingDefualt//8
	}
	//initial game state
	public GameState CurrentGameState = GameState.Start;
    /// <summary>
    /// ballInstance is the prefab CreateBall clones; ball is the one ball this class tracks,
    /// re-found by tag whenever it is found null or after a ball hits the floor.
    /// </summary>
    public GameObject ballInstance;
    public GameObject paddle;
    public GameObject ball;
    public GameObject BStar;
    public GameObject BSuperStar;
    public GameObject BFireball;
    public GameObject BScale;
    public GameObject BLive;

    /// <summary>
    /// A template whose TextMesh text is overwritten just before each Instantiate, so each spawned
    /// copy shows the points just awarded.
    /// </summary>
    public GameObject ScoreAnimation;
    public Sprite BBall;

    public int Score;
	/// <summary>
	/// Bricks still to destroy, seeded from LevelsManager.SumBricks; Update turns a zero here into
	/// a win.
	/// </summary>
	public int bricksNumber;
    public int startBricks;
    public int maxLevel;

    GameObject[] allBricks;

    /// <summary>
    /// Guards PaddleLarge so a second LargePaddle pickup does not schedule another
    /// ReturnPaddleScale.
    /// </summary>
    bool paddleIsLarge;

	public static GameManager Instance { get; set; }
    /// <summary>
    /// Live balls in play; raised by multi-ball drops and lowered by FloorCollider, where zero or
    /// less means the level is lost.
    /// </summary>
    public int CountBalls;

    void Start () 
	{
        // A second manager returns here without initialising anything, leaving the first one in
        // charge.
        if(Instance != null)
        {
            return;
        }
		Instance = this;
		CurrentGameState = GameState.Start;
		// GetInt returns 0 when the key was never saved, so the first run records level 1.
		int level = PlayerPrefs.GetInt("CurrentLevel");
		if ( level == 0)
		{
			PlayerPrefs.SetInt("CurrentLevel",1);
		}
		LevelsManager.Instance.GetLevel(level);
		allBricks = GameObject.FindGameObjectsWithTag("Brick");
		//find bricks of map
		 bricksNumber = LevelsManager.Instance.SumBricks;
         startBricks = bricksNumber;
         print(bricksNumber);
        //paddle speciel level
        if (PlayerPrefs.GetInt("Paddle") == 1)
        {
            PaddleLarge();
        }
        CreateBall();
        // start fireball

        if (PlayerPrefs.GetInt("Fireball") == 1)
        {
            ball.GetComponent<BallScript>().SetFireBall(true);
            becomeBrickToTrigger(true);
        }
        //return limit live if have this in past

        if (PlayerPrefs.GetInt("Limit") == 1)
        {
            PlayerPrefs.SetInt("Limit", 0);
            LevelsManager.Instance.LimitLevel += 5;
        }
	}


	void Update () 
	{
        switch (CurrentGameState)
        {
            case GameState.Start:

                if (Input.GetKeyDown(KeyCode.Space))
                {
                    StartGame();
                }
                if (Input.touchCount > 0)
                {
                    if (Input.GetTouch(0).phase == TouchPhase.Ended)
                    {
                        StartGame();
                    }
                }


            break;

            case GameState.Playing:
                // SaveLevel runs once, because the state leaves Playing in the same step.
                if (bricksNumber == 0)
                {
                    //save level progress
                    SaveLevel();
                    CurrentGameState = GameState.Won;
                }
                // LimitLevel falls by one on each paddle hit, so at 0 the next hit makes it -1,
                // every ball is removed and the level is lost.
                if (LevelsManager.Instance.LimitLevel < 0)
                {
                    var balls = GameObject.FindGameObjectsWithTag("Ball");
                    foreach (var ball1 in balls)
                    {
                        Destroy(ball1);
                    }
                    CurrentGameState = GameState.Lose;
                }
                
            break;
            case GameState.Again:
                // Any new touch returns to Start, where a further tap or Space launches the
                // respawned ball.
                if (Input.touchCount > 0)
                {
                    if (Input.GetTouch(0).phase == TouchPhase.Began)
                    {
                        CurrentGameState = GameState.Start;
                    }
                }
            
                break;

        }
		
	}

	/// <summary>
	/// Launches the ball held on the paddle and begins timing any boosters applied in Start.
	/// </summary>
	void StartGame()
	{
		                //ball
                ball.GetComponent<BallScript>().StartBall();
                // The ball was parented to the paddle and kinematic; releasing both lets physics
                // move it freely.
                ball.GetComponent<Rigidbody2D>().isKinematic = false;
                ball.transform.SetParent(null);

                //start the game
                CurrentGameState = GameState.Playing;
                if(PlayerPrefs.GetInt("Fireball") == 1)
                {
                    PlayerPrefs.SetInt("Fireball",0);
                    // Invoke looks methods up by name, so renaming ChangeFireBalls or
                    // ReturnPaddleScale silently stops these timed reverts.
                    Invoke("ChangeFireBalls", 10);
                    
                }
                if (PlayerPrefs.GetInt("Paddle") == 1)
                {
                    PlayerPrefs.SetInt("Paddle", 0);
                    Invoke("ReturnPaddleScale", 35);
                }
	}

	/// <summary>
	/// Resets CountBalls to 1 and spawns a ball parented to the paddle, so it follows the paddle
	/// until StartGame unparents it.
	/// </summary>
	void CreateBall()
	{
        CountBalls = 1;
        //ball will appear on the top of the padle
		ball = Instantiate(ballInstance, paddle.transform.position, Quaternion.identity);
		ball.transform.SetParent(paddle.transform);
		// Places the ball 0.22 units above the paddle's pivot.
		ball.transform.position = new Vector3(ball.transform.position.x,ball.transform.position.y+0.22f,ball.transform.position.z);

	}
	/// <summary>
	/// Stores one more than GetStarsLevel() under the level number as its key, keeping the best
	/// result, and unlocks the next level by storing 1 there. Example: a first clear with
	/// GetStarsLevel() = 2 writes 3; a later clear with 1 compares 2 &gt; 3, which is false, so 3
	/// stays.
	/// </summary>
	void SaveLevel()
	{
		var temp = PlayerPrefs.GetInt(LevelsManager.Instance.LevelNumber.ToString());
			// Values 0 (never saved) and 1 (unlocked, not yet cleared) are always overwritten.
			if (temp == 0 || temp == 1)
				PlayerPrefs.SetInt(LevelsManager.Instance.LevelNumber.ToString(), LevelsManager.Instance.GetStarsLevel() + 1);
			else if (LevelsManager.Instance.GetStarsLevel() + 1 > temp)
			{
				PlayerPrefs.SetInt(LevelsManager.Instance.LevelNumber.ToString(), LevelsManager.Instance.GetStarsLevel() + 1);
			}

			if (PlayerPrefs.GetInt((LevelsManager.Instance.LevelNumber + 1).ToString()) == 0)
				PlayerPrefs.SetInt((LevelsManager.Instance.LevelNumber + 1).ToString(), 1);

		 
		// On the last level the next target is not saved and CurrentLevel does not advance.
		if (LevelsManager.Instance.LevelNumber < maxLevel)
			{
                //Save target next level
                if ( PlayerPrefs.GetInt("TargetLevel" + (LevelsManager.Instance.LevelNumber+1).ToString()) == 0)
                {
                    var target = LevelsManager.Instance.GetDataLevel(LevelsManager.Instance.LevelNumber+1);
                    PlayerPrefs.SetInt("TargetLevel" + (LevelsManager.Instance.LevelNumber+1).ToString(), target);
                    Debug.Log((LevelsManager.Instance.LevelNumber + 1) +"   Next Target  "+ target);
                }
                //Save Current Level
				PlayerPrefs.SetInt("CurrentLevel", PlayerPrefs.GetInt("CurrentLevel", 1) + 1);
			}
		
	}

	/// <summary>
	/// Handles the ball hitting a brick, scoring by the brick's type: 100 for gold, 50 for silver,
	/// 30 for bronze, 20 for any other type except block.
	/// </summary>
	public void BallCollider(GameObject col)
    {
        switch(col.gameObject.tag)
        {
          case "Brick":
                if(SoundManager.Instance != null)
                    SoundManager.Instance.BrickSound();
                //change brick kind
                if(col.GetComponent<Block_Script>().CurrentType == Block_Script.TypeBrick.block)
                {
                }
                else if (col.GetComponent<Block_Script>().CurrentType == Block_Script.TypeBrick.gold)
                {
                    // Gold and silver call HitMe without counting the brick as removed; only the
                    // last branch decrements bricksNumber and destroys the brick.
                    col.GetComponent<Block_Script>().HitMe();
                    Score += 100;
                    ScoreAnimation.GetComponent<TextMesh>().text = "100";
                    Instantiate(ScoreAnimation, col.transform.position, Quaternion.identity);

                }
                else if (col.GetComponent<Block_Script>().CurrentType == Block_Script.TypeBrick.silver)
                {
                    col.GetComponent<Block_Script>().HitMe();

                    ScoreAnimation.GetComponent<TextMesh>().text = "50";
                    Instantiate(ScoreAnimation, col.transform.position, Quaternion.identity);
                    Score += 50;
                }
                else if(col.GetComponent<Block_Script>().CurrentType == Block_Script.TypeBrick.bronze)
                {

                    // Only bronze and the last branch can drop a bonus.
                    ChanceToBonus(col.transform.position);
                    col.GetComponent<Block_Script>().HitMe();
                    ScoreAnimation.GetComponent<TextMesh>().text = "30";
                    Instantiate(ScoreAnimation, col.transform.position, Quaternion.identity);
                    Score += 30;
                }
                else
                {
                    //destroy the brick
                    ChanceToBonus(col.transform.position);
                    ScoreAnimation.GetComponent<TextMesh>().text = "20";
                    Instantiate(ScoreAnimation, col.transform.position, Quaternion.identity);
                    bricksNumber--;
                    Score += 20;
                    Destroy(col.gameObject);
                }
            break;
        }
       
    }

    /// <summary>
    /// Handles whatever touches the paddle, keyed on its tag: pickups are applied and destroyed,
    /// and a ball hit costs one LimitLevel.
    /// </summary>
    public void PaddleCollider(GameObject col)
    {
        switch (col.gameObject.tag)
        {
            case "Live":
                // A life pickup adds the same 5 as the Limit booster.
                LevelsManager.Instance.LimitLevel += 5;
                Destroy(col);
                if (SoundManager.Instance != null)
                    SoundManager.Instance.BonusSound();
                break;
            case "Star":
                Score += 100;
                ScoreAnimation.GetComponent<TextMesh>().text = "100";
                Instantiate(ScoreAnimation, col.transform.position, Quaternion.identity);
                Destroy(col);
                if (SoundManager.Instance != null)
                    SoundManager.Instance.BonusSound();

                break;
            case "SuperStar":
                ScoreAnimation.GetComponent<TextMesh>().text = "200";
                Instantiate(ScoreAnimation, col.transform.position, Quaternion.identity);
                Score += 200;
                Destroy(col);
                if (SoundManager.Instance != null)
                    SoundManager.Instance.BonusSound();

                break;
            case "Ball":
                if (SoundManager.Instance != null)
                    SoundManager.Instance.PaddleSound();
                LevelsManager.Instance.LimitLevel -= 1;
                
                break;

            // Sets every Ball-tagged object on fire, turns non-block bricks into triggers, and
            // schedules ChangeFireBalls 10 seconds later; each pickup schedules its own revert.
            case "FireBall":
                if (SoundManager.Instance != null)
                    SoundManager.Instance.PaddleSound();
                var balls = GameObject.FindGameObjectsWithTag("Ball");
                if (ball == null)
                {
                    ball = GameObject.FindGameObjectWithTag("Ball");
                    ball.GetComponent<BallScript>().SetFireBall(true);
                }
                foreach (var b in balls)
                {
                    if (b.GetComponent<BallScript>() != null)
                    {
                        b.GetComponent<BallScript>().SetFireBall(true);
                    }
                }

               
                Invoke("ChangeFireBalls", 10);
                Destroy(col);
                becomeBrickToTrigger(true);

                break;
            case "LargePaddle":
                if (SoundManager.Instance != null)
                    SoundManager.Instance.BonusSound();
                // A pickup while the paddle is already large is destroyed without extending the
                // 35-second timer.
                if (paddleIsLarge == false)
                {
                    Debug.Log("LargePaddle ");
                    PaddleLarge();
                    Destroy(col);
                    Invoke("ReturnPaddleScale", 35);
                }
                else
                {
                    Destroy(col);
                    print("destroy somethink");
                }
                
                break;
        }
    }

    /// <summary>
    /// Only x is scaled: 1.4 while large, and ReturnPaddleScale sets it back to 1.1.
    /// </summary>
    void PaddleLarge()
    {
        paddle.transform.localScale = new Vector3(1.4f, paddle.transform.localScale.y, paddle.transform.localScale.z);
        paddleIsLarge = true;
    }
    void ReturnPaddleScale()
    {
        paddle.transform.localScale = new Vector3(1.1f, paddle.transform.localScale.y, paddle.transform.localScale.z);
        paddleIsLarge = false;
    }


    /// <summary>
    /// Removes every ball, spawns a fresh one on the paddle and waits in Again for a touch before
    /// launching.
    /// </summary>
    public void RestBallPaddle()
    {
        var balls = GameObject.FindGameObjectsWithTag("Ball");
        foreach (var ball in balls)
        {
            Destroy(ball);
         }
        CreateBall();
        CurrentGameState = GameState.Again;
    }

    /// <summary>
    /// Ends the fireball effect on all balls and restores solid collisions on bricks.
    /// </summary>
    void ChangeFireBalls()
    {
        var balls = GameObject.FindGameObjectsWithTag("Ball");
            foreach (var ball in balls)
            {
                ball.GetComponent<BallScript>().SetFireBall(false); 
            }
        becomeBrickToTrigger(false);
    }

    /// <summary>
    /// Trigger colliders report contacts without bouncing, so while flag is true the ball passes
    /// through every brick except block bricks.
    /// </summary>
    private void becomeBrickToTrigger(bool flag)
    {
        var bricks = GameObject.FindGameObjectsWithTag("Brick");
        foreach (var brick in bricks)
        {
            if(brick.GetComponent<Block_Script>().CurrentType != Block_Script.TypeBrick.block)
            brick.GetComponent<BoxCollider2D>().isTrigger = flag;
        }
    }

    /// <summary>
    /// Handles objects reaching the floor; a ball lost here lowers CountBalls.
    /// </summary>
    public void FloorCollider(GameObject col)
    {
        switch (col.gameObject.tag)
        {
            case "Ball":
                CountBalls -= 1;
                Destroy(col);
                // Losing the last ball sets Lose and puts the count back to 1 for the next ball.
                if(CountBalls <= 0)
                {
                    CurrentGameState = GameState.Lose;
                    Debug.Log("  Count ball ="+CountBalls);
                    CountBalls = 1;
                }
                else if( CountBalls >= 1)
                {
                    // Re-finds a remaining ball, since the destroyed one may have been the tracked
                    // one.
                    ball = GameObject.FindGameObjectWithTag("Ball");
                    Debug.Log(" Try find Ball");
                }

                break;
            case "Star":
                Destroy(col);
                break;
        }
    }

    /// <summary>
    /// Rolls for a bonus drop at a destroyed brick; levels up to 10 and up to 30 use their own
    /// tables. Each roll is tried only if the previous ones failed, so at least one earlier roll
    /// failing is required. Example above level 30: a star is 1 in 15, a super star (14/15) ×
    /// (1/28), about 1 in 30.
    /// </summary>
    void ChanceToBonus(Vector3 pos)
    {
        if (LevelsManager.Instance.LevelNumber <= 10)
            MakeEasyChanceForStart(pos);
        else if (LevelsManager.Instance.LevelNumber <= 30)
            MakeNormalChanceForStart(pos);
        else
        {
            if (Random.RandomRange(0, 15) == 0)
            {
                Instantiate(BStar, pos, Quaternion.identity);

            }
            else if (Random.RandomRange(0, 28) == 0)
            {

                Instantiate(BSuperStar, pos, Quaternion.identity);
            }
            else if (Random.RandomRange(0, 17) == 0)
            {
                // Multi-ball clones the tracked ball at the brick, launches it, raises CountBalls,
                // and makes balls ignore collisions with each other.
                if (ball != null)
                {
                    CountBalls++;
                    var newBall = Instantiate(ball, pos, Quaternion.identity);
                    newBall.GetComponent<BallScript>().MoveFireBehindBall();
                    newBall.GetComponent<BallScript>().StartBall();
                    Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Ball"), LayerMask.NameToLayer("Ball"));

                }
                else
                {
                    // With no tracked ball the drop is lost, but the reference is refreshed for
                    // later rolls.
                    ball = GameObject.FindGameObjectWithTag("Ball");
                }


            }
            else if (Random.RandomRange(0, 40) == 0)
            {
                Instantiate(BScale, new Vector3(pos.x, pos.y, pos.z), Quaternion.identity);
            }
            else if (Random.RandomRange(0, 120) == 0)
            {
                if (ball == null)
                {
                    ball = GameObject.FindGameObjectWithTag("Ball");
                }
                if (ball != null)
                {
                    //chek if exist fire ball
                    if (ball.GetComponent<BallScript>().isFireBall == false)
                        Instantiate(BFireball, new Vector3(pos.x, pos.y, pos.z), Quaternion.identity);
                }
            }
            else if (Random.RandomRange(0, 100) == 0)
            {
                Instantiate(BLive, new Vector3(pos.x, pos.y, pos.z), Quaternion.identity);
            }
        }
    }

    /// <summary>
    /// Bonus table for levels 1 to 10; the first two rolls are a 1 in 40 fireball and then a 1 in
    /// 30 paddle scale.
    /// </summary>
    void MakeEasyChanceForStart(Vector3 pos)
    {
        if (Random.RandomRange(0, 40) == 0)
        {
            if (ball == null)
            {
                ball = GameObject.FindGameObjectWithTag("Ball");
            }
            if (ball != null)
            {
                //chek if exist fire ball
                if (ball.GetComponent<BallScript>().isFireBall == false)
                    Instantiate(BFireball, new Vector3(pos.x, pos.y, pos.z), Quaternion.identity);
            }
        }
        else if (Random.RandomRange(0, 30) == 0)
        {
            Instantiate(BScale, new Vector3(pos.x, pos.y, pos.z), Quaternion.identity);
        }
        else if (Random.RandomRange(0, 40) == 0)
        {
            Instantiate(BLive, new Vector3(pos.x, pos.y, pos.z), Quaternion.identity);
        }
        else if (Random.RandomRange(0, 10) == 0)
        {
            Instantiate(BStar, pos, Quaternion.identity);

        }
        else if (Random.RandomRange(0, 14) == 0)
        {
            Instantiate(BSuperStar, pos, Quaternion.identity);
        }
        else if (Random.RandomRange(0, 12) == 0)
        {
            if (ball != null)
            {
                CountBalls++;
                var newBall = Instantiate(ball, pos, Quaternion.identity);
                newBall.GetComponent<BallScript>().MoveFireBehindBall();
                newBall.GetComponent<BallScript>().StartBall();
                Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Ball"), LayerMask.NameToLayer("Ball"));

            }
            else
            {
                ball = GameObject.FindGameObjectWithTag("Ball");
            }


        }
    }

    /// <summary>
    /// Bonus table for levels 11 to 30; same order as the easy table, with rarer fireballs (1 in
    /// 75) and lives (1 in 60).
    /// </summary>
    void MakeNormalChanceForStart(Vector3 pos)
    {
        if (Random.RandomRange(0, 75) == 0)
        {
            if (ball == null)
            {
                ball = GameObject.FindGameObjectWithTag("Ball");
            }
            if (ball != null)
            {
                //chek if exist fire ball
                if (ball.GetComponent<BallScript>().isFireBall == false)
                    Instantiate(BFireball, new Vector3(pos.x, pos.y, pos.z), Quaternion.identity);
            }
        }
        else if (Random.RandomRange(0, 30) == 0)
        {
            Instantiate(BScale, new Vector3(pos.x, pos.y, pos.z), Quaternion.identity);
        }
        else if (Random.RandomRange(0, 60) == 0)
        {
            Instantiate(BLive, new Vector3(pos.x, pos.y, pos.z), Quaternion.identity);
        }
        else if (Random.RandomRange(0, 12) == 0)
        {
            Instantiate(BStar, pos, Quaternion.identity);

        }
        else if (Random.RandomRange(0, 18) == 0)
        {
            Instantiate(BSuperStar, pos, Quaternion.identity);
        }
        else if (Random.RandomRange(0, 14) == 0)
        {
            if (ball != null)
            {
                CountBalls++;
                var newBall = Instantiate(ball, pos, Quaternion.identity);
                newBall.GetComponent<BallScript>().MoveFireBehindBall();
                newBall.GetComponent<BallScript>().StartBall();
                Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Ball"), LayerMask.NameToLayer("Ball"));

            }
            else
            {
                ball = GameObject.FindGameObjectWithTag("Ball");
            }


        }
    }



}
