/*
 * Drives the ball's 2D physics. While playing, each fixed step rescales the velocity to _speedY
 * and gives near-horizontal motion a random vertical component. After three hits on "block" bricks
 * without touching the paddle, the velocity is randomised. Paddle hits aim the ball away from the
 * paddle centre, and while paused the ball is pinned to the position captured when the pause
 * began. Every collision and trigger is forwarded to GameManager.BallCollider.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BallScript : MonoBehaviour
{
    /// <summary>
    /// Hits on block-type bricks since the last paddle contact or random restart; at 3 or more,
    /// FixedUpdate calls StartRandom instead of rescaling.
    /// </summary>
    private int countHitBlock;
    /// <summary>
    /// Holds the position captured during a pause; Vector3.zero means nothing is stored.
    /// </summary>
    private Vector3 pausePosition;
    private Rigidbody2D _rigidbody;
    [HideInInspector] public bool isFireBall;
    [SerializeField] private float _speedY;
    [SerializeField] private GameObject fireBall;    

    // Use this for initialization
    void Start()
    {
        _rigidbody = GetComponent<Rigidbody2D>();
        _rigidbody.velocity = Vector2.zero;
        isFireBall = false;
        pausePosition = Vector2.zero;
    }

    void FixedUpdate()
    {
        if (GameManager.Instance.CurrentGameState == GameManager.GameState.Playing)
        {
            // Clearing the stored pause position on resume lets the next pause capture a fresh
            // one.
            if (pausePosition != Vector3.zero)
                pausePosition = Vector3.zero;
            /*Если шарик отбил 3 кирпича без обгона паддла,то возвращаем его траекторию добавлением перемещением в лево или вправо */
            if (countHitBlock < 3)
                _rigidbody.velocity = _rigidbody.velocity.normalized * _speedY;
            else
                StartRandom();
            // Detaches the ball so its position no longer follows a parent transform.
            if(transform.parent!=null)
                transform.SetParent(null);
            /*Если Y velocity шарика близка к 0, задаём ему случайную скорость по оси Y */
            if (_rigidbody.velocity.y <= 0.8f && _rigidbody.velocity.y >= -0.8f)
            {
                // Keeps the sign of the vertical speed: with _speedY 5, a vy of 0.3 becomes a
                // random value between 0.9 and 5, and a vy of -0.3 becomes one between -5 and
                // -0.9.
                if(_rigidbody.velocity.y >= 0)
                {
                    _rigidbody.velocity = new Vector2(_rigidbody.velocity.x, Random.RandomRange(0.9f, _speedY));
                    print(_rigidbody.velocity);
                }
                else
                {
                    _rigidbody.velocity = new Vector2(_rigidbody.velocity.x, Random.RandomRange(0.9f, _speedY)*-1);
                    print(_rigidbody.velocity);
                }
            }
        }
        else
        if(GameManager.Instance.CurrentGameState==GameManager.GameState.Pause)
        {
            // The first paused step captures the position; later steps put the transform back
            // there so the ball cannot drift.
            if(pausePosition==Vector3.zero)
               pausePosition = transform.position;
            
            transform.position = pausePosition;
            print(transform.position);
        }

    }

    public void MoveFireBehindBall()
    {
        fireBall.transform.position = new Vector3(fireBall.transform.position.x, fireBall.transform.position.y,fireBall.transform.position.z-2.0f);
    }
    /// <summary>
    /// Если true, включает болл fire  то есть триггерит и включает партиклы
    /// </summary>
    /// <param name="flag"></param>
    public void SetFireBall(bool flag)
    {
        print(fireBall.active);
        fireBall.SetActive(flag);
        isFireBall = flag;
        print("Fireball");
    }

    public void StartBall()
    {
        if (!_rigidbody)
                _rigidbody = GetComponent<Rigidbody2D>();
            // Launches straight up at _speedY; the component is fetched here in case StartBall
            // runs before Start.
            _rigidbody.velocity = new Vector2(0,_speedY);
    }

    public void TriggerForSec(bool flag)
    {
        GetComponent<CircleCollider2D>().isTrigger = flag;
    }

    /*Random Velocity на выходных позиций возврата*/
    public void StartRandom()
    {
        // Both components are positive, so the ball heads up and to the right; since the counter
        // is reset, the next fixed step rescales this speed to _speedY.
        _rigidbody.velocity = new Vector2(Random.RandomRange(0.2f,_speedY),Random.RandomRange(0.2f,_speedY));
        print("Ball is Random Velocity  block is:"+countHitBlock);
        countHitBlock = 0;
    }

    public void StopBall()
    {
            _rigidbody.velocity = Vector2.zero;
    }

    void OnCollisionEnter2D(Collision2D col)
    {
        if(col.gameObject.tag == "Brick" && col.gameObject.GetComponent<Block_Script>().CurrentType == Block_Script.TypeBrick.block)
        {
            countHitBlock++;
            // From the third block hit on, the brick's collider becomes a trigger on the next
            // frame and reverts after 0.4 s, so the ball passes through instead of bouncing.
            if(countHitBlock > 2)
            {
                StartCoroutine(ChangeBrickToTrigger(col.gameObject,0,true));
                StartCoroutine(ChangeBrickToTrigger(col.gameObject,0.4f,false));
            }
        }

        if (col.gameObject.tag == "Paddle")
        {
            Vector2 platform = col.transform.position;
            Vector2 ballPosition = this.gameObject.transform.position;
            // The direction runs from the paddle centre to the ball: a ball 0.5 right of and 0.3
            // above the centre leaves at (0.86, 0.51) × _speedY.
            Vector2 direction = ballPosition - platform; 
            Vector2 targetPosition = direction.normalized; 
            _rigidbody.velocity = targetPosition * _speedY; 
            countHitBlock = 0;

       }
        GameManager.Instance.BallCollider(col.gameObject);
    }
    
    void OnTriggerEnter2D(Collider2D other)
    {

        GameManager.Instance.BallCollider(other.gameObject);
    }

    IEnumerator ChangeBrickToTrigger(GameObject brick, float time, bool flag)
    {
        yield return new WaitForSeconds(time);
        // Does nothing when the brick has no BoxCollider2D.
        if(brick.GetComponent<BoxCollider2D>()!=null)
             brick.GetComponent<BoxCollider2D>().isTrigger = flag;
    }

}
