using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class BrickTests : GameTest
{
    [Fact]
    public void GoldBrickStepsToSilverBronzeThenOtherOnEachHit()
    {
        var brick = new GameObject("Brick");
        Block_Script block = brick.AddComponent<Block_Script>();
        brick.AddComponent<SpriteRenderer>();
        block.CurrentType = Block_Script.TypeBrick.gold;
        var steps = new List<Block_Script.TypeBrick>();
        for (int hit = 0; hit < 4; hit++)
        {
            block.HitMe();
            steps.Add(block.CurrentType);
        }
        Assert.Equal(new[] { Block_Script.TypeBrick.silver, Block_Script.TypeBrick.bronze, Block_Script.TypeBrick.other, Block_Script.TypeBrick.other }, steps);
    }
}
