/*
 * Holds the enum naming the file browser's two modes, save and load.
 */
namespace SolvaRel.SimpleFileBrowser.Scripts
{
  public enum FileBrowserMode
  {
    Save,
    Load
  }
}
