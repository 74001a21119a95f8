/// <summary>
/// Enumerates four tile kinds, numbered 0 to 3 in declared order.
/// </summary>
public enum TileType {
  kBasic,
  kNoBeats,
  kNoObstacles,
  kEmpty
}
