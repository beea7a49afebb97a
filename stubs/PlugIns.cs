// Stand-ins for the plug-ins that the game's scripts call: LeanTween (tweens), Prime31's TransitionKit
// (screen fades), SoundManager (audio: a device stand-in that keeps its settings and logs what would
// sound) and the Pixel Crushers Dialogue System (Lua on MoonSharp, alerts, sequencer messages, Chat
// Mapper projects).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Xml.Serialization;
using MoonSharp.Interpreter;
using UnityEngine;

/// <summary>
/// Tweens a value over the player's frames.
/// </summary>
public class LeanTween : MonoBehaviour
{
    private static LeanTween _runner;
    private readonly List<LTDescr> _tweens = new List<LTDescr>();

    public static LTDescr value(GameObject gameObject, float from, float to, float time)
    {
        if (_runner == null) _runner = new GameObject("LeanTween").AddComponent<LeanTween>();
        LTDescr tween = new LTDescr { target = gameObject, from = from, to = to, time = time };
        _runner._tweens.Add(tween);
        return tween;
    }

    private void Update()
    {
        foreach (LTDescr tween in _tweens.ToList())
        {
            if (tween.Advance(Time.deltaTime)) _tweens.Remove(tween);
        }
    }
}

public class LTDescr
{
    internal GameObject target;
    internal float from, to, time, delay, elapsed;
    private Action<float> _onUpdate;

    public LTDescr setOnUpdate(Action<float> onUpdate) { _onUpdate = onUpdate; return this; }

    public LTDescr setDelay(float delay) { this.delay = delay; return this; }

    /// <summary>
    /// True once the tween is over or its object is gone.
    /// </summary>
    internal bool Advance(float deltaTime)
    {
        if (target == null) return true;
        if (delay > 0f) { delay -= deltaTime; return false; }
        elapsed += deltaTime;
        float t = time <= 0f ? 1f : Mathf.Clamp01(elapsed / time);
        if (_onUpdate != null) _onUpdate(Mathf.Lerp(from, to, t));
        return t >= 1f;
    }
}

/// <summary>
/// Audio device stand-in: keeps the volumes and the playing connection, and logs what would sound.
/// </summary>
public static class SoundManager
{
    private static float _volumeMusic = 1f;
    private static float _volumeSFX = 1f;
    private static string _connection;

    public static void PlayConnection(string connection)
    {
        _connection = connection;
        Debug.Log("Sound: music " + _connection + " at volume " + _volumeMusic);
    }

    public static AudioClip LoadFromGroup(string group) { return new AudioClip { name = group }; }

    public static void PlaySFX(AudioClip clip) { Debug.Log("Sound: " + clip.name + " at volume " + _volumeSFX); }

    public static void SetVolumeMusic(float volume) { _volumeMusic = volume; }

    public static void SetVolumeSFX(float volume) { _volumeSFX = volume; }
}

namespace Prime31.TransitionKit
{
    public class FadeTransition
    {
        public float duration = 0.5f;
    }

    /// <summary>
    /// Runs a fade over frames; onScreenObscured is raised halfway, once the screen is covered.
    /// </summary>
    public class TransitionKit : MonoBehaviour
    {
        private static TransitionKit _instance;

        public static event Action onScreenObscured;

        public static TransitionKit instance
        {
            get
            {
                if (_instance == null) _instance = new GameObject("TransitionKit").AddComponent<TransitionKit>();
                return _instance;
            }
        }

        public void transitionWithDelegate(FadeTransition transition)
        {
            StartCoroutine(Fade(transition.duration / 2f));
        }

        private IEnumerator Fade(float half)
        {
            for (float t = 0f; t < half; t += Time.deltaTime) yield return null;
            if (onScreenObscured != null) onScreenObscured();
            for (float t = 0f; t < half; t += Time.deltaTime) yield return null;
        }
    }
}

namespace PixelCrushers.DialogueSystem
{
    /// <summary>
    /// Lua environment of the dialogue system, on a MoonSharp script.
    /// </summary>
    public static class Lua
    {
        private static readonly Script _script = new Script();

        public static void RegisterFunction(string functionName, object target, MethodInfo method)
        {
            Type[] types = method.GetParameters().Select(p => p.ParameterType).Concat(new[] { method.ReturnType }).ToArray();
            _script.Globals[functionName] = method.CreateDelegate(Expression.GetDelegateType(types), target);
        }

        public static DynValue Run(string luaCode)
        {
            return _script.DoString(luaCode);
        }
    }

    public static class DialogueManager
    {
        public static void ShowAlert(string message) { Console.WriteLine("Alert: " + message); }
    }

    public static class Sequencer
    {
        public static void Message(string message) { Console.WriteLine("Sequencer message: " + message); }
    }
}

namespace PixelCrushers.DialogueSystem.ChatMapper
{
    /// <summary>
    /// The XML root of a Chat Mapper project, with the attributes a load and save carry.
    /// </summary>
    [XmlRoot("ChatMapperProject")]
    public class ChatMapperProject
    {
        [XmlAttribute] public string Title;
        [XmlAttribute] public string Version;
        [XmlAttribute] public string Author;
    }
}
