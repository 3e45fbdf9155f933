/*
 * A page whose Init does nothing; HideAnim comes from the base and hides the bottom mask.
 */
using UnityEngine;

public class HorizontalRankingItem : HorizontalScrollItem

{
    public override void Init(int numberData)
    {
    }
}
