/*
 * Plays background music and effects through two AudioSources, ordered to match AudioSourceType.
 * Awake sets their volumes from PlayerPrefs (default 1) and subscribes to the volume messages
 * through YTDD_MsgDispatcher. PlaySfx loads a clip from Sounds/, sets looping and plays it.
 */
using UnityEngine;

namespace EvriDor.Managers
{
    /* 声音管理：背景音乐和音效各用一个AudioSource */
    public class YTDD_SoundManager : WSingleton<YTDD_SoundManager>
    {
        public enum AudioSourceType
        {
            BgMusic,                   // 背景音乐
            Sfx,                       // 音效
        }

        public enum Clips
        {
            BgMusicMenu,               // 主界面音乐
            GameWinNormal,             // 胜利音乐
            GameFailNormal,            // 失败音乐
        }

        public AudioSource[] AudioSources;     // 按AudioSourceType排列

        private void Awake()
        {
            // AudioSources must already be assigned when Awake runs. YTDD_GameStart.Run sets it
            // before activating the Managers object.
            AudioSources[(int)AudioSourceType.BgMusic].volume = PlayerPrefs.GetFloat("SET_MUSIC", 1);
            AudioSources[(int)AudioSourceType.Sfx].volume = PlayerPrefs.GetFloat("SET_SOUND", 1);
            // 设置界面调整音量
            YTDD_MsgDispatcher.AddListener("EVENTNAME_SET_BGM", (sender, value) =>
            {
                // The message value must be a boxed float. A boxed int or double throws
                // InvalidCastException here.
                AudioSources[(int)AudioSourceType.BgMusic].volume = (float)value;
            });
            YTDD_MsgDispatcher.AddListener("EVENTNAME_SET_SOUND", (sender, value) =>
            {
                AudioSources[(int)AudioSourceType.Sfx].volume = (float)value;
            });
        }

        /* 播放：restart为false时同一段正在播放就不重新开始 */
        public void PlaySfx(AudioSourceType type, string clip, bool loop, bool restart = false)
        {
            AudioSource source = AudioSources[(int)type];
            // With restart true the clip is always reloaded and played from the start.
            if (!restart && source.isPlaying && source.clip != null && source.clip.name == "Sounds/" + clip)
            {
                return;
            }
            source.clip = Resources.Load<AudioClip>("Sounds/" + clip);
            source.loop = loop;
            source.Play();
        }

        public void StopSfx(AudioSourceType type)
        {
            AudioSources[(int)type].Stop();
        }
    }
}
