/*
 * Process-wide singleton linking the option UI to ApplicationState and SoundManager, and holding
 * the last saved game. Awake applies the stored volumes, builds an EventSystem child with
 * standalone and touch input modules, and loads the saved GameState from XML. Each setter updates
 * ApplicationState, pushes the value to SoundManager where relevant, and saves at once.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using GalneLor;
using GalneLor.Patterns;

public class Blackboard : LazySingleton<Blackboard>
{
    #region Attributes
    GameState       _lastGame;
    #endregion

    #region Methods
    void Awake()
    {
        // Applies stored volumes at startup; a disabled channel starts muted, as SetMusicState and
        // SetSFXState leave it.
        SoundManager.SetVolumeMusic(ApplicationState.Current.IsMusicEnabled ? ApplicationState.Current.MusicVolume : 0f);
        SoundManager.SetVolumeSFX(ApplicationState.Current.IsSoundEnabled ? ApplicationState.Current.SoundVolume : 0f);

        // Add input system
        var go = new GameObject("EventSystem");
        go.transform.parent = transform;
        go.AddComponent<EventSystem>();
        go.AddComponent<StandaloneInputModule>();
        go.AddComponent<TouchInputModule>();

        // Stays null when nothing loads, which HasSavegame reports as no savegame.
        _lastGame = GalneLor.Helpers.SerializationHelper<GameState>.LoadXML();
        Debug.Log("Blackboard Awake");
    }


    public void InitializeAll()
    {
    }

    private void OnRequestStarted()
    {
    }

    private void OnRequestFailed()
    {
    }

    public void SetSFXVolume(float volume)
    {
        ApplicationState.Current.SoundVolume = volume;
        SoundManager.SetVolumeSFX(volume);
        ApplicationState.Current.SaveState();
    }

    public float GetSFXVolume()
    {
        return ApplicationState.Current.SoundVolume;
    }

    public void SetSFXState(bool active)
    {
        ApplicationState.Current.IsSoundEnabled = active;
        // Disabling sends 0 to SoundManager but keeps the stored volume, so re-enabling restores
        // the earlier level.
        SoundManager.SetVolumeSFX(active ? ApplicationState.Current.SoundVolume : 0f);
        ApplicationState.Current.SaveState();
    }

    public bool GetSFXState()
    {
        return ApplicationState.Current.IsSoundEnabled;
    }

    public void SetMusicState(bool active)
    {
        ApplicationState.Current.IsMusicEnabled = active;
        // Like SetSFXState, muting leaves MusicVolume untouched so it can be restored later.
        SoundManager.SetVolumeMusic(active ? ApplicationState.Current.MusicVolume : 0f);
        ApplicationState.Current.SaveState();
    }

    public void SetMusicVolume(float volume)
    {
        ApplicationState.Current.MusicVolume = volume;
        SoundManager.SetVolumeMusic(volume);
        ApplicationState.Current.SaveState();
    }

    public float GetMusicVolume()
    {
        return ApplicationState.Current.MusicVolume;
    }

    public bool GetMusicState()
    {
        return ApplicationState.Current.IsMusicEnabled;
    }

    public void SetTutorialState(bool active)
    {
        ApplicationState.Current.Tutorial = active;
        ApplicationState.Current.SaveState();
    }

    public bool GetTutorialState()
    {
        return ApplicationState.Current.Tutorial;
    }

    public void SaveOptions()
    {
        ApplicationState.Current.SaveState();
    }

    public bool HasSavegame()
    {
        return _lastGame != null;
    }

    public GameState GetSavegame()
    {
        return _lastGame;
    }

    /// <summary>
    /// Replaces _lastGame in memory with a fresh default scenario and writes nothing to disk;
    /// HasSavegame is true afterwards.
    /// </summary>
    public void GenerateSavegame()
    {
        _lastGame = new GameState();
        _lastGame.SetDefaultScenarioState();
    }

    #endregion
}
