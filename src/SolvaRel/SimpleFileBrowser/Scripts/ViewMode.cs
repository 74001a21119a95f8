/*
 * Holds the enum naming two view orientations, landscape and portrait.
 */
namespace SolvaRel.SimpleFileBrowser.Scripts
{
  public enum ViewMode
  {
    Landscape,
    Portrait
  }
}
