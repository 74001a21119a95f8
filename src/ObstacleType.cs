/// <summary>
/// Enumerates three obstacle kinds, numbered 0 to 2 in declared order.
/// </summary>
public enum ObstacleType {
  kTileWide,
  kSplineWide,
  kSide
}
