// Stand-in for the rest of the third-party file browser, whose two enums are in src/SolvaRel: a panel with no window, just its file list and its Select button.
using System.IO;
using UnityEngine;

namespace SolvaRel.SimpleFileBrowser.Scripts
{
    public class FileBrowser : MonoBehaviour
    {
        private string folder = "";
        private ViewMode viewMode;
        private MonoBehaviour caller;
        private string callbackMethod;

        /// <summary>
        /// "" is the current folder.
        /// </summary>
        public void SetupFileBrowser(ViewMode newViewMode, string startPath)
        {
            viewMode = newViewMode;
            folder = startPath;
        }

        /// <summary>
        /// Lists the folder's files with the extension, one log line each.
        /// </summary>
        public void OpenFilePanel(MonoBehaviour newCaller, string newCallbackMethod, string fileExtension)
        {
            caller = newCaller;
            callbackMethod = newCallbackMethod;
            string path = folder.Length == 0 ? Directory.GetCurrentDirectory() : folder;
            foreach (string file in Directory.GetFiles(path, "*." + fileExtension))
            {
                Debug.Log(file);
            }
        }

        /// <summary>
        /// What the Select button does: the chosen file's full path goes to the caller, "" for no
        /// choice, and the browser closes.
        /// </summary>
        public void SelectFile(string path)
        {
            caller.SendMessage(callbackMethod, path.Length == 0 ? "" : Path.GetFullPath(path));
            Destroy(gameObject);
        }
    }
}
