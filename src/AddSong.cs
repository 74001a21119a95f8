/*
 * Lets the player pick a .wav file, loads it as an audio clip and puts it on one of four song
 * buttons. OpenFileBrowser spawns the browser prefab under this object, which reports the chosen
 * path back to LoadFileUsingPath. That method derives a display name from the path and starts
 * LoadSongCoroutine. Once the clip loads, AddSongToMap fills the next button in turn. The path,
 * name, clip and button counter are fields shared across these steps.
 */
using UnityEngine;
using UnityEngine.UI;

public class AddSong : MonoBehaviour
{

    public GameObject FileBrowserPrefab;
    public Text txt;
    public SetDifficulty difficulty;
    public Button p1;
    public Button p2;
    public Button p3;
    public Button p4;

    private AudioData audioData;
    private bool PortraitMode;
    private string FileExtension;
    /// <summary>
    /// Which of p1..p4 gets the next song. It cycles 1, 2, 3, 4 and back to 1, so a fifth song
    /// replaces the one on p1.
    /// </summary>
    private int addButton = 1;
    private string songPath;
    private string songName;
    private AudioClip song;
    private SimpleBeatDetection sbd;
    // Start is called before the first frame update
    void Start()
    {
        FileExtension = "wav";
        PortraitMode = false;
        sbd = new SimpleBeatDetection();
    }

    public void OpenFileBrowser()
    {
        GameObject fileBrowserObject = Instantiate(FileBrowserPrefab, transform);
        fileBrowserObject.name = "FileBrowser";

        SolvaRel.SimpleFileBrowser.Scripts.FileBrowser fileBrowserScript = fileBrowserObject.GetComponent<SolvaRel.SimpleFileBrowser.Scripts.FileBrowser>();
        fileBrowserScript.SetupFileBrowser(PortraitMode ? SolvaRel.SimpleFileBrowser.Scripts.ViewMode.Portrait : SolvaRel.SimpleFileBrowser.Scripts.ViewMode.Landscape, "");
        // The callback is passed as this component plus its method name as a string, so renaming
        // LoadFileUsingPath also means changing this string.
        fileBrowserScript.OpenFilePanel(this, "LoadFileUsingPath", FileExtension);
    }


    private void LoadFileUsingPath(string path)
    {
        Debug.Log("path: " + path);
        if (path.Length != 0)
        {
            // The name is the text after the last "/" and before the first '.', so
            // "/music/my.song.wav" becomes "my".
            songName = path.Substring(path.LastIndexOf("/") + 1);
            songName = songName.Substring(0, songName.IndexOf('.'));
            songPath = path;
            StartCoroutine(LoadSongCoroutine());

        }
        else
        {
            Debug.Log("Invalid path given");
        }
    }

    void AddSongToMap()
    {
        if (song == null)
        {
            Debug.Log("No Song");
            return;
        }

        // Copies the name and clip onto the button's SetSong and its label text, then shows the
        // button.
        if (addButton == 1)
        {
            p1.GetComponent<SetSong>().songName = songName;
            p1.GetComponent<SetSong>().song = song;
            p1.GetComponentInChildren<Text>().text = songName;
            p1.gameObject.SetActive(true);
            addButton++;

        }
        else if (addButton == 2)
        {
            p2.GetComponent<SetSong>().songName = songName;
            p2.GetComponent<SetSong>().song = song;
            p2.GetComponentInChildren<Text>().text = songName;
            p2.gameObject.SetActive(true);
            addButton++;
        }
        else if (addButton == 3)
        {
            p3.GetComponent<SetSong>().songName = songName;
            p3.GetComponent<SetSong>().song = song;
            p3.GetComponentInChildren<Text>().text = songName;
            p3.gameObject.SetActive(true);
            addButton++;
        }
        else if (addButton == 4)
        {
            p4.GetComponent<SetSong>().songName = songName;
            p4.GetComponent<SetSong>().song = song;
            p4.GetComponentInChildren<Text>().text = songName;
            p4.gameObject.SetActive(true);
            addButton = 1;
        }
    }

    private System.Collections.IEnumerator LoadSongCoroutine()
    {
        WWW www = new WWW("file:///" + songPath);
        yield return www;

        // Requests a 3D, non-streamed clip. A null result shows the path in the status text
        // instead of adding a button.
        song = www.GetAudioClip(true, false);
        if (song != null)
        {
            AddSongToMap();
        }
        else
        {
            txt.text = "File not found: " + songPath;
        }
    }
}
