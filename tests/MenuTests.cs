/*
 * Runs the menu scene through scripted clicks, picks, hovers and slider moves, then checks the
 * song slots, the status and title texts, the chosen difficulty and its beats, the volume and the
 * scene change. Most scripts end with a Quit click, and GameManager's static fields are read after
 * Game.Play returns.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Jobs 1 to 6: boot, add a song, choose it, choose a difficulty, volume, menu navigation.
public class MenuTests
{
    /// <summary>
    /// The class needs global:: here because this method, also named Wav, hides it; each file holds
    /// one second with a single click at 0.5 s.
    /// </summary>
    private static string Wav(string name)
    {
        string path = Path.Combine(Path.GetTempPath(), name + ".wav");
        global::Wav.WriteClicks(path, 1f, new[] { 0.5f });
        return path;
    }

    [Fact]
    public void BootKeepsTheSharedStateAndOpensTheMenu()
    {
        Game.Play("0.1 click Quit");
        // The GameManager object's AudioState and ScoreState must be the very instances in
        // GameManager's static fields; difficulty starts at Medium and volume at 1.
        Assert.Same(Game.Find<AudioState>("GameManager"), GameManager.audioState);
        Assert.Same(Game.Find<ScoreState>("GameManager"), GameManager.scoreState);
        Assert.Same(Scenes.Medium, GameManager.difficultyState.diff);
        Assert.Equal(1f, GameManager.audioState.volume);
        Assert.Null(Game.Find<DontDestroyOnLoad>("GameManager"));
        Assert.False(Game.Exists("Loader"));
        Assert.True(Game.Exists("Menu"));
    }

    [Fact]
    public void AddedSongsFillTheSlotsInTurn()
    {
        Game.Play("0.1 click AddSong\n0.1 pick " + Wav("first") + "\n0.2 click AddSong\n0.2 pick " + Wav("second") + "\n0.3 click Quit");
        Assert.Equal("first", Game.Find<Text>("Song1Name").text);
        Assert.Equal("second", Game.Find<Text>("Song2Name").text);
        Assert.Equal("", Game.Find<Text>("Song3Name").text);
        // The one-second files give a clip length of 1 to three decimal places.
        Assert.Equal(1f, Game.Find<SetSong>("Song2").song.length, 3);
        Assert.False(Game.Exists("FileBrowser(Clone)"));
    }

    [Fact]
    public void AFifthSongWrapsToTheFirstSlot()
    {
        string script = "";
        for (int i = 1; i <= 5; i++)
        {
            // Times run 0.1 to 0.5; the fifth song lands in slot 1 again while slot 4 keeps song4.
            script += "0." + i + " click AddSong\n0." + i + " pick " + Wav("song" + i) + "\n";
        }
        Game.Play(script + "0.6 click Quit");
        Assert.Equal("song5", Game.Find<Text>("Song1Name").text);
        Assert.Equal("song4", Game.Find<Text>("Song4Name").text);
    }

    [Fact]
    public void EmptyChoiceAndMissingFileAreReported()
    {
        string missing = Path.Combine(Path.GetTempPath(), "missing.wav");
        string output = Game.Play("0.1 click AddSong\n0.1 pick\n0.2 click AddSong\n0.2 pick " + missing + "\n0.3 click Quit");
        // An empty pick is only logged, a missing file is shown on the Status text, and neither
        // fills slot 1.
        Assert.Contains("Invalid path given", output);
        Assert.Equal("File not found: " + missing, Game.Find<Text>("Status").text);
        Assert.Equal("", Game.Find<Text>("Song1Name").text);
    }

    [Fact]
    public void ChoosingASongDetectsItsBeatsAndHighlightsIt()
    {
        string output = Game.Play("0.1 click AddSong\n0.1 pick {0}\n0.2 click Song1\n0.2 show\n0.3 hover Song1\n0.4 show\n0.5 click Quit");
        Assert.Contains("Text SongTitle: Loading...", output);
        // The real title must come after the "Loading..." line, so the search starts there; the 13
        // medium beats match the 13 clicks.
        Assert.Contains("Text SongTitle: tests-song", output.Substring(output.IndexOf("Loading...")));
        Assert.Equal(13, GameManager.audioState.audioData.mediumBeats.Count);
        Assert.Same(Game.Find<SetSong>("Song1").song, GameManager.audioState.audioClip);
        Assert.True(Game.Find<Image>("Highlight1").gameObject.activeSelf);
        Assert.False(Game.Find<Image>("Highlight2").gameObject.activeSelf);
        Assert.Contains("Text Song1Label: Slot 1", output);
        Assert.False(Game.Find<Text>("Song2Label").gameObject.activeSelf);
    }

    [Fact]
    public void ChoosingADifficultySetsTheBeatsDimsTheOthersAndEnablesPlay()
    {
        // The tail is swapped so Play is clicked before Easy; the menu is still expected to exist
        // afterwards.
        Game.Play(Game.ToLevel.Replace("0.3 click Medium\n0.4 click Play\n", "0.3 click Play\n0.4 click Easy\n0.5 click Quit"));
        Assert.Same(Scenes.Easy, GameManager.difficultyState.diff);
        Assert.Same(GameManager.audioState.audioData.easyBeats, GameManager.audioState.audioData.beats);
        Assert.NotEqual(GameManager.audioState.audioData.mediumBeats.Count, GameManager.audioState.audioData.beats.Count);
        // The unchosen difficulty buttons are dimmed to alpha 0.3 while the chosen one stays at 1.
        Assert.Equal(0.3f, Game.Find<Button>("Medium").image.color.a, 3);
        Assert.Equal(1f, Game.Find<Button>("Easy").image.color.a, 3);
        Assert.True(Game.Find<Button>("Play").interactable);
        Assert.True(Game.Find<Text>("Instructions").gameObject.activeSelf);
        Assert.True(Game.Exists("Menu"));
    }

    [Fact]
    public void TheSliderSetsTheVolume()
    {
        // Slider value 50 becomes volume 0.5, carried into the level's Audio source and, in the
        // menu, into MenuMusic and the label.
        Game.Play("0.05 slide Volume 50\n" + Game.ToLevel, 0, 1f);
        Assert.Equal(0.5f, GameManager.audioState.volume);
        Assert.Equal(0.5f, Game.Find<AudioSource>("Audio").volume);

        Game.Play("0.1 slide Volume 50\n0.2 click Quit");
        Assert.Equal(0.5f, Game.Find<AudioSource>("MenuMusic").volume);
        Assert.Equal("50", Game.Find<Text>("VolumeLabel").text);
    }

    [Fact]
    public void PlayLeavesTheMenuQuitQuitsAndTheMovieLoops()
    {
        Game.Play("0.1 click Quit");
        Assert.True(Engine.quitRequested);
        MovieTexture movie = (MovieTexture)Game.Find<RawImage>("Background").mainTexture;
        Assert.True(movie.loop && movie.isPlaying);

        // One second into the run the Menu object is gone and Level exists.
        Game.Play(Game.ToLevel, 0, 1f);
        Assert.False(Game.Exists("Menu"));
        Assert.True(Game.Exists("Level"));
    }
}
