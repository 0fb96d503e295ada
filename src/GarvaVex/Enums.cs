/*
 * Holds a reward record that pairs an id, a reward kind and a sprite, plus reward and toggle-state
 * enums.
 */
namespace GarvaVex{
public struct RewardInfo
{
    public int idQ;
    public RewardType rewardType;
    public UnityEngine.Sprite sp;
}

public enum RewardType
{
    Ball,
    Coin
}
}
namespace GarvaVex
{
    public enum ToggleState
    {
        Unchecked,
        Partial,
        Checked
    }
}
