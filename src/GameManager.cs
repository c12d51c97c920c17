using UnityEngine;

/// <summary>
/// The scene object the engine starts: loads the data, sets the saved volumes, plays the music and
/// starts the ads, whose splash close opens Window_Game.
/// </summary>
public class GameManager : MonoBehaviour
{
    static GameManager m_Instance;

    public static GameManager Instance
    {
        get
        {
            if (m_Instance == null) m_Instance = GameObject.Find("GameManager").GetComponent<GameManager>();
            return m_Instance;
        }
    }

    private void Start()
    {
        GameDataManager.LoadData();
        SoundManager.Instance.SetVolumeBGM(GameDataManager.GetSerializeData(AppConst.GameGlobalFile, AppConst.KeySoundBGM, "1").ToFloat());
        SoundManager.Instance.SetVolumeEffect(GameDataManager.GetSerializeData(AppConst.GameGlobalFile, AppConst.KeySoundEffect, "1").ToFloat());
        SoundManager.Instance.PlayBGM(SoundName.bgm_main);
        AdManager.Instance.Init();
    }
}
