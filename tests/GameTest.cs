using System;
using System.IO;
using System.Reflection;
using UnityEngine;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty scene, fresh saved-state instances and its own save folder.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string saves = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Host.Reset();
        Directory.CreateDirectory(saves);
        Application.persistentDataPath = saves;
        FreshState();
        ForgetCloud();
        AudioListener.volume = 1f;
        QualitySettings.antiAliasing = 0;
    }

    /// <summary>The six saved objects as a new install has them.</summary>
    protected static void FreshState()
    {
        Matter.instance = new Matter();
        Scores.instance = new Scores();
        Unlocks.instance = new Unlocks();
        Ship.instance = new Ship();
        GSettings.instance = new GSettings();
        AchievementTracking.instance = new AchievementTracking();
    }

    /// <summary>SaveAndLoadCloud's own state, as on a fresh start of the game.</summary>
    protected static void ForgetCloud()
    {
        foreach (FieldInfo f in typeof(SaveAndLoadCloud).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
            f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
    }

    public void Dispose()
    {
        Host.Reset();
        Directory.Delete(saves, true);
    }

    /// <summary>A component on a new object, wired (field, value, field, value...) before its Awake, as a scene would.</summary>
    protected static T Wire<T>(string name, params object[] fields) where T : Component => Wire<T>(new GameObject(name, typeof(RectTransform)), fields);

    protected static T Wire<T>(GameObject go, params object[] fields) where T : Component
    {
        bool active = go.activeSelf;
        go.SetActive(false);
        T c = go.AddComponent<T>();
        for (int i = 0; i < fields.Length; i += 2) c.Set((string)fields[i], fields[i + 1]);
        go.SetActive(active);
        return c;
    }

    protected static T Make<T>(string name) where T : Component => new GameObject(name, typeof(RectTransform), typeof(T)).GetComponent<T>();

    /// <summary>The wave banner with its labels, as the HUD holds it.</summary>
    protected static WaveBanner Banner()
    {
        var go = new GameObject("WaveBanner", typeof(RectTransform), typeof(UnityEngine.UI.Text), typeof(CanvasGroup));
        return Wire<WaveBanner>(go, "waveBannerCanvasGroup", Make<CanvasGroup>("WaveGroup"), "waveLabel", Make<RectTransform>("WaveLabel"),
            "waveNo", Make<RectTransform>("WaveNo"), "waveNoT", Make<UnityEngine.UI.Text>("WaveNoText"));
    }

    /// <summary>The object the scripts look up for their sounds.</summary>
    protected static AudioSource[] EventSystem() =>
        new GameObject("EventSystem", typeof(AudioSource), typeof(AudioSource), typeof(AudioSource)).GetComponents<AudioSource>();
}
