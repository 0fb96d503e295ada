/// <summary>
/// Declares shared game enums: bolt animation modes, bomb, obstacle and stunt kinds, booster kinds
/// and audio clip identifiers.
/// </summary>
public enum BoltAnim
{
    None,
    Random,
    Loop,
    PongPing
}
public enum BombType {
    Explosive,
    Solid
}
[System.Serializable]
public enum BoosterType
{
    /// <summary>
    /// None is -1 so Fuel starts at 0 and each booster value can index booster data arrays; an
    /// empty slot stores -1.
    /// </summary>
    None = -1, Fuel, NitroBoost, Spark, Magnet, CoinX2, Revive, CarFire, Coin
}
public enum ObstacleType
{
    Barrel,
    Ball,
    Arrangement
}
public enum StuntType
{
    Circular,
    Normal,
    CircularEnd,
    StuckRemedy
}
public enum AudioClipType
{
    Click,
    Go,
    ZombieCrush,
    CoinPickup,
    MagnetPickup,
    FuelPickup,
    NitroPickup,
    Destroy,
    Jump,
    BumpBoost,
    FlipMessage,
    Wiper,
    MegaBoost,
    SparkPickup,
    BallBlast
}
