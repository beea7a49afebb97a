/*
 * Holds the persisted option settings as one lazily created, process-wide instance. Current loads
 * the saved copy on first access and falls back to the private constructor's defaults when loading
 * yields null. SaveState writes that shared instance back.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;

[Serializable]
public class ApplicationState
{
    /// <summary>
    /// Cached shared instance; it stays null until Current is first read.
    /// </summary>
    static ApplicationState _instance;

    /// <summary>
    /// OptionalField lets saves written before this field existed deserialize without error.
    /// </summary>
    [SerializeField, OptionalField(VersionAdded = 2)]
    private bool _tutorial = true;

    public bool IsSoundEnabled { get; set; }

    public bool IsMusicEnabled { get; set; }

    public float SoundVolume { get; set; }

    public float MusicVolume { get; set; }

    public bool Tutorial
    {
        get { return _tutorial; }
        set { _tutorial = value; }
    }


    public static ApplicationState Current
    {
        get
        {
            if (_instance == null)
            {
                _instance = GalneLor.Helpers.SerializationHelper<ApplicationState>.Load();
                // A null load result means there is no usable save, so the defaults are used.
                if (_instance == null)
                {
                    _instance = new ApplicationState();
                }
            }
            return _instance;
        }
    }

    private ApplicationState()
    {
        IsSoundEnabled = true;
        SoundVolume = 1.0f;
        IsMusicEnabled = true;
        MusicVolume = 0.7f;

        Tutorial = true;
    }

    public void SaveState()
    {
        GalneLor.Helpers.SerializationHelper<ApplicationState>.Save(_instance);
    }

    [OnDeserializing]
    private void SetValuesOnDeserialized(StreamingContext context)
    {
        // Runs before the saved fields are read, so a save without the tutorial field keeps true.
        _tutorial = true;
    }
}
