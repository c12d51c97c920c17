/*
 * Plays music on one looping source, one-shot effects on a ring of four sources, and one looping
 * effect on its own source; all of these are added to the GameManager's object in Awake. The
 * effect volume is multiplied into each effect as it starts, while the music volume is set on its
 * source directly. Both volume setters also write the value to the save file.
 */
using System.Globalization;
using UnityEngine;

/// <summary>
/// Music, one-shot effects (a few sources taken in turn) and one looping effect; volumes are saved
/// under KeySoundBGM and KeySoundEffect.
/// </summary>
public class SoundManager : MonoBehaviour
{
    static SoundManager m_Instance;
    AudioSource m_BGM;
    AudioSource m_EffectLoop;
    /// <summary>
    /// Four sources let up to four effects overlap; a fifth effect reuses the source started
    /// earliest and cuts it off.
    /// </summary>
    AudioSource[] m_Effects = new AudioSource[4];
    int m_EffectNext;
    /// <summary>
    /// The effect volume setting, multiplied into each effect when it starts.
    /// </summary>
    float m_EffectVolume = 1;

    public static SoundManager Instance
    {
        get
        {
            if (m_Instance == null) m_Instance = GameManager.Instance.gameObject.AddComponent<SoundManager>();
            return m_Instance;
        }
    }

    private void Awake()
    {
        m_BGM = gameObject.AddComponent<AudioSource>();
        m_BGM.loop = true;
        m_EffectLoop = gameObject.AddComponent<AudioSource>();
        m_EffectLoop.loop = true;
        for (int i = 0; i < m_Effects.Length; i++)
        {
            m_Effects[i] = gameObject.AddComponent<AudioSource>();
        }
    }

    public void PlayBGM(SoundName name)
    {
        m_BGM.clip = LoadClip(name);
        m_BGM.Play();
    }

    /// <summary>
    /// Plays at full volume before the effect setting is applied.
    /// </summary>
    public void PlayEffect(SoundName name, bool loop)
    {
        PlayEffect(name, 1, loop);
    }

    public void PlayEffect(SoundName name, float volume = 1, bool loop = false)
    {
        AudioSource source = m_EffectLoop;
        if (!loop)
        {
            source = m_Effects[m_EffectNext];
            // After source 3 is used, (3 + 1) % 4 = 0 wraps back to the first source.
            m_EffectNext = (m_EffectNext + 1) % m_Effects.Length;
        }
        source.clip = LoadClip(name);
        // A volume of 0.5 with an effect setting of 0.8 plays at 0.4.
        source.volume = volume * m_EffectVolume;
        source.Play();
    }

    public void StopEffect()
    {
        // Only the one-shot sources are stopped here; the looping effect needs StopEffectLoop.
        foreach (var source in m_Effects)
        {
            source.Stop();
        }
    }

    public void StopEffectLoop()
    {
        m_EffectLoop.Stop();
    }

    public void Mute(bool value)
    {
        m_BGM.mute = m_EffectLoop.mute = value;
        foreach (var source in m_Effects)
        {
            source.mute = value;
        }
    }

    public void SetVolumeBGM(float value)
    {
        m_BGM.volume = value;
        // The invariant culture always writes "0.5" with a dot, which matches how ToFloat reads it
        // back.
        GameDataManager.SetSerializeData(AppConst.GameGlobalFile, AppConst.KeySoundBGM, value.ToString(CultureInfo.InvariantCulture));
    }

    public void SetVolumeEffect(float value)
    {
        // The looping source takes the new value at once. The one-shot sources keep their old
        // volume until their next PlayEffect.
        m_EffectVolume = m_EffectLoop.volume = value;
        GameDataManager.SetSerializeData(AppConst.GameGlobalFile, AppConst.KeySoundEffect, value.ToString(CultureInfo.InvariantCulture));
    }

    AudioClip LoadClip(SoundName name)
    {
        return AssetBundleManager.Instance.LoadAsset<AudioClip>(AssetBundleNames.sounds, name.ToString());
    }
}
