/// <summary>
/// Enumerates four possession states, numbered 0 to 3 in declared order.
/// </summary>
public enum PossessionStatus
{
  kNotPossessable,
  kPossessable,
  kPossessableReady,
  kPossessed
}
