/*
 * Creates a sound singleton on first use and keeps it across scenes. Music uses one looping
 * AudioSource on a child object, created by the first PlayMusic call. Effects come from SoundList,
 * a pool of name and AudioSource pairs under a persistent "Sound" object. PlaySound reuses an idle
 * source with the same name, or else instantiates a new one from the DefinitionAudioSource prefab.
 * Both kinds of playback check on/off flags in the account cache; the Open/Close methods only set
 * those flags and do not stop anything already playing.
 */
using UnityEngine;
using System.Collections.Generic;
using HS.Base;

/// <summary>
/// 声音管理器
/// </summary>
public class SoundManage : MonoBehaviour
{
    static private SoundManage S_Instance = null;//单例模式
    public AudioSource Music;

    private GameObject Sound;

    /// <summary>
    /// 音效列表
    /// </summary>
    public List<SoundInfo> SoundList = new List<SoundInfo>();

    /// <summary>
    /// 获取实例化处理类
    /// </summary>
    /// <returns></returns>
    public static SoundManage GetInstance()
    {
        // On the first call, a new object gets this component; its Awake sets S_Instance and
        // creates the Sound holder.
        if (S_Instance == null)
        {
            GameObject TempObj = new GameObject("S_SoundManage");
            S_Instance = TempObj.AddComponent<SoundManage>();
            DontDestroyOnLoad(TempObj);
        }

        return S_Instance;
    }

    private void Awake()
    {
        // Awake also assigns the instance, so a SoundManage placed in a scene becomes the
        // singleton as well; the last Awake to run wins.
        S_Instance = this;
        if (Sound == null)
        {
            Sound = new GameObject();
            Sound.name = "Sound";
            DontDestroyOnLoad(Sound);
        }
    }

    /// <summary>
    /// 播放背景音乐
    /// </summary>
    /// <param name="musicName">背景音乐</param>
    public void PlayMusic(string musicName)
    {
        // When music is off this returns without stopping any track that is already playing.
        if (!GameAccountCahche.GetInstance().GameCacheInfo.IsOpenMusic)
        {
            return;
        }

        if (Music == null)
        {
            GameObject child = new GameObject();
            child.transform.SetParent(transform);
            // The child is named after the first track, but later tracks reuse the same
            // AudioSource.
            child.name = musicName;

            Music = child.AddComponent<AudioSource>();
            Music.clip = Resources.Load(ConstData.MusicPath + musicName) as AudioClip;
            Music.loop = true;
            Music.Play();
        }
        else
        {
            // The clip is reloaded only when there is none or the name differs, so asking for the
            // same track again restarts it without a reload.
            if (!Music.clip || musicName != Music.clip.name)
            {
                Music.clip = Resources.Load(ConstData.MusicPath + musicName) as AudioClip;
            }
            Music.loop = true;
            Music.Play();
        }
    }
    
    /// <summary>
    /// 播放音效
    /// </summary>
    /// <param name="target">控制物体</param>
    /// <param name="soundName">音效名称</param>
    public void PlaySound(GameObject target, string soundName, bool is3D = false)
    {
        if (!GameAccountCahche.GetInstance().GameCacheInfo.IsOpenSound)
        {
            return;
        }

        bool isExist = false;
        for (int i = 0; i < SoundList.Count; i++)
        {
            // Only an idle source with a matching name is reused, so overlapping plays of one
            // effect each get their own source. The pool for a name grows to the largest number
            // played at once.
            if (SoundList[i].Name == soundName && !SoundList[i].Sound.isPlaying)
            {
                SoundList[i].Sound.transform.position = target.transform.position;
                if (is3D)
                {
                    // A spatialBlend of 1 makes the effect fully 3D at the target's position, and
                    // 0 makes it 2D.
                    SoundList[i].Sound.spatialBlend = 1.0f;
                }
                else
                {
                    SoundList[i].Sound.spatialBlend = 0.0f;
                }
                SoundList[i].Sound.Play();
                isExist = true;
                break;
            }
        }

        if (!isExist)
        {
            SoundInfo TempInfo = new SoundInfo();
            TempInfo.Name = soundName;

            // The new source is parented under the persistent Sound holder and gets its clip from
            // SoundPath plus the effect name.
            GameObject TempObj = Instantiate(Resources.Load("Prefab/DefinitionAudioSource")) as GameObject;
            TempObj.name = soundName;

            TempObj.transform.SetParent(Sound.transform);
            TempObj.transform.position = target.transform.position;
            TempInfo.Sound = TempObj.GetComponent<AudioSource>();
            TempInfo.Sound.clip = Resources.Load(ConstData.SoundPath + soundName) as AudioClip;
            if (is3D)
            {
                TempInfo.Sound.spatialBlend = 1.0f;
            }
            else
            {
                TempInfo.Sound.spatialBlend = 0.0f;
            }
            TempInfo.Sound.Play();
            // The new entry stays in SoundList so later calls can reuse it once it has finished.
            SoundList.Add(TempInfo);
        }
    }

    /// <summary>
    /// 停止播放背景音乐
    /// </summary>
    public void StopMusic()
    {
        if (Music != null)
        {
            Music.Stop();
        }
    }

    /// <summary>
    /// 停止播放所有的音效
    /// </summary>
    public void StopAllSound()
    {
        // This stops every pooled effect source; background music is left playing.
        for (int i = 0; i < SoundList.Count; i++)
        {
            SoundList[i].Sound.Stop();
        }
    }

    /// <summary>
    /// 打开或关闭音乐
    /// </summary>
    /// <param name="isOpen">true打开false关闭</param>
    public void OpenOrCloseMusic(bool isOpen)
    {
        // This only sets the flag; PlayMusic checks it on its next call.
        GameAccountCahche.GetInstance().GameCacheInfo.IsOpenMusic = isOpen;
    }

    /// <summary>
    /// 打开或关闭音效
    /// </summary>
    /// <param name="isOpen">true打开false关闭</param>
    public void OpenOrCloseSound(bool isOpen)
    {
        GameAccountCahche.GetInstance().GameCacheInfo.IsOpenSound = isOpen;
    }

    /// <summary>
    /// 音效信息结构体
    /// </summary>
    public class SoundInfo
    {
        /// <summary>
        /// 音效名称
        /// </summary>
        public string Name;
        /// <summary>
        /// 音效组件
        /// </summary>
        public AudioSource Sound;
    }
}
