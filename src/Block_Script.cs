/*
 * Stores a brick's type, sets its sprite from that type at start, and steps metal bricks down on
 * each hit. Gold becomes silver, silver becomes bronze, and bronze turns into a brick of type
 * other with a random colour sprite. _liveCount follows these steps, so the remaining hit count
 * always matches the current type.
 */
using UnityEngine;

public class Block_Script : MonoBehaviour
{
    #region TypeBrick
    /// <summary>
    /// block is the type BallScript counts for its three-hit redirect; empty and other get no
    /// sprite in Start.
    /// </summary>
    public enum TypeBrick { empty, blue, green, yellow, red, white, purple, silver, bronze, gold, block, other};
    #endregion

    /// <summary>
    /// Set in Start to 3 for gold, 2 for silver and 1 for bronze, and decremented by HitMe, so gold
    /// counts down 3 → 2 → 1 → 0 as it becomes silver, bronze, then other; all other types keep 0.
    /// </summary>
    private int _liveCount;
    public static int CountBricks;
    public TypeBrick CurrentType;
    [SerializeField] Sprite blue, green, white, red, purple, yellow, silver, bronze, gold, block;


    // Use this for initialization
    void Start()
    {
        // Types with no case here, empty and other, keep the sprite already on the prefab.
        switch (CurrentType)
        {
            case TypeBrick.block:
                GetComponentInChildren<SpriteRenderer>().sprite = block;
                break;
            case TypeBrick.bronze:
                GetComponentInChildren<SpriteRenderer>().sprite = bronze;
                _liveCount = 1;
                break;
            case TypeBrick.silver:
                GetComponentInChildren<SpriteRenderer>().sprite = silver;
                _liveCount = 2;
                break;
            case TypeBrick.gold:
                GetComponentInChildren<SpriteRenderer>().sprite = gold;
                _liveCount = 3;
                break;
            case TypeBrick.blue:
                GetComponentInChildren<SpriteRenderer>().sprite = blue;
                break;
            case TypeBrick.green:
                GetComponentInChildren<SpriteRenderer>().sprite = green;
                break;
            case TypeBrick.white:
                GetComponentInChildren<SpriteRenderer>().sprite = white;
                break;
            case TypeBrick.purple:
                GetComponentInChildren<SpriteRenderer>().sprite = purple;
                break;
            case TypeBrick.red:
                GetComponentInChildren<SpriteRenderer>().sprite = red;
                break;
            case TypeBrick.yellow:
                GetComponentInChildren<SpriteRenderer>().sprite = yellow;
                break;
        }
    }

    public void HitMe()
    {
        // Only gold, silver and bronze change; HitMe leaves every other type untouched.
        switch (CurrentType)
        {
            case TypeBrick.bronze:
                GetComponentInChildren<SpriteRenderer>().sprite = RandomColor();
                CurrentType = TypeBrick.other;
                _liveCount -= 1;
                break;
            case TypeBrick.silver:
                GetComponentInChildren<SpriteRenderer>().sprite = bronze;
                CurrentType = TypeBrick.bronze;
                _liveCount--;
                break;
            case TypeBrick.gold:
                GetComponentInChildren<SpriteRenderer>().sprite = silver;
                CurrentType = TypeBrick.silver;
                _liveCount--;
                break;
        }
    }

    public Sprite RandomColor()
    {
        // The integer overload excludes the maximum, so temp is 0 to 5 and each of the six colours
        // is equally likely; with this range, the final return of white is never reached.
        int temp = Random.RandomRange(0, 6);
        if (temp == 0)
            return blue;
        if (temp == 1)
            return green;
        if (temp == 2)
            return red;
        if (temp == 3)
            return yellow;
        if (temp == 4)
            return white;
        if (temp == 5)
            return purple;
        return white;
    }
}
