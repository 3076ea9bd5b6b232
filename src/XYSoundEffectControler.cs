/*
 * Plays sound effects through two paths. Effects queued by playSound are played one at a time by a
 * polling coroutine that waits each effect's listed duration, so they do not overlap. Pitched
 * element hits instead go straight to sixteen preloaded child AudioSources. It also switches and
 * pauses background music on named camera objects. Awake registers the singleton, fills the child
 * sources, and applies the saved BGM setting before Start loads the duration table and starts the
 * queue loop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class XYSoundEffectControler : MonoBehaviour
{
    private static XYSoundEffectControler _instance;

    /// <summary>
    /// Filled in Awake only when the parent is named "Panel"; otherwise the entries stay null.
    /// </summary>
    AudioSource[] audioSources = new AudioSource[16];
    /// <summary>
    /// Seconds the queue loop waits after starting each named effect before playing the next.
    /// </summary>
    public Dictionary<string, float> soundTime = new Dictionary<string, float>();
    public float pitchV = 0.1f;

    // Use this for initialization

    void Start()
    {
        soundTime.Add("element", 0.1f);
        soundTime.Add("elementmiss", 0.05f);
        soundTime.Add("shanzei", 4.5f);
        soundTime.Add("daotong", 1.5f);
        soundTime.Add("meinv", 5.5f);
        soundTime.Add("kulouguai", 3.5f);
        soundTime.Add("zhenyuan", 2.5f);
        soundTime.Add("baigujing", 3.5f);
        soundTime.Add("honghaier3", 2.5f);
        soundTime.Add("tieshan", 2.5f);
        soundTime.Add("niumowang", 2.5f);
        soundTime.Add("wukong2", 3.5f);
        soundTime.Add("tangseng1", 2.5f);
        soundTime.Add("bajie", 2.5f);
        soundTime.Add("shaseng", 1.5f);
        soundTime.Add("bailongma", 2.5f);
        StartCoroutine(sound(1));
    }

   /// <summary>
   /// Static, so every instance's playSound feeds the same queue, which is drained by any running
   /// sound coroutine.
   /// </summary>
   public static Queue queue = new Queue();   
    /// <summary>
    /// The state argument is not read. The loop runs for the object's lifetime, checking the queue
    /// every 0.01 s.
    /// </summary>
    IEnumerator sound(float state)
    {
        AudioSource source = (AudioSource)transform.GetComponent(typeof(AudioSource));
        while (true)
        {
            if (queue.Count > 0)
            {
                SoundData sd = (SoundData)queue.Dequeue();
                source.pitch = sd.pitch;
                source.volume = 10;
                source.PlayOneShot(Resources.Load("soundeffect/" + sd.name) as AudioClip, 1);
                // Effects missing from soundTime get a wait of 0, so the next queued effect starts
                // on the following frame.
                yield return new WaitForSeconds(sd.time);
            }
            else
            {
                yield return new WaitForSeconds(0.01f);
            }
        }

    }
    class SoundData
    {
        public float pitch;
        public string name;
        public float time;

    }
    public static XYSoundEffectControler getInstance()
    {
        if (_instance == null)
        {
            Debug.LogError("XYSoundEffectControler is null");
        }
        return _instance;
    }


    bool immediateSoundIsPlaying;
    public void playSoundImmediately(string name)
    {
        if (!LocalData.getInstance().isSoundOn())
        {
            return;
        }
        if (name == "0")
        {
            return;
        }
        // Drops the request while a previous immediate sound is playing; the flag is cleared by
        // the playFinished call scheduled for the clip's length.
        if (immediateSoundIsPlaying)
        {
            return;
        }
        AudioSource source = (AudioSource)transform.GetComponent(typeof(AudioSource));
        // Uses the same AudioSource as the queue loop, replacing its clip; one-shots already
        // playing are not interrupted.
        source.clip = Resources.Load("soundeffect/" + name) as AudioClip;
        Invoke("playFinished", source.clip.length);
        immediateSoundIsPlaying = true;
        source.Play();
    }
    void playFinished()
    {
        immediateSoundIsPlaying = false;
    }
    public void playSound(string name, float pitch = 0)
    {
        if (!LocalData.getInstance().isSoundOn())
        {
            return;
        }
        if (name == "0")
        {
            return;
        }
        if (pitch != 0)
        {
            // A nonzero pitch selects a preloaded source instead of a clip by name: values above
            // 16 clamp to 16, and the fraction is dropped, so 3.7 plays audioSources[2].
            int i = (int)(pitch>16? 16:pitch);
            audioSources[i - 1].Play();
        }
        else
        {
            SoundData sd = new SoundData();
            sd.pitch = 1;
            if (name.Contains("element_"))
            {
                // This branch only runs when pitch is 0, so element_ sounds are queued at pitch
                // 1.1 under the shared name "element".
                sd.pitch = 1.1f + 0.1f * (pitch>16?16:pitch);
                name = "element";
            }
            sd.name = name;
            float time = 0;
            // TryGetValue leaves time at 0 when the name has no entry.
            soundTime.TryGetValue(name, out time);
            sd.time = time;
            queue.Enqueue(sd);
        }
    }

    /// <summary>
    /// 停止播放冒险关 背景音乐
    /// </summary>
    public void stopPlayFieldBGM()
    {
        AudioSource source = (AudioSource)GameObject.Find("CameraForUpLayer").GetComponent(typeof(AudioSource));
        source.Stop();
    }
    public void changeBGM(string name)
    {
        Transform _camera = GameObject.Find("UpScene").transform.FindChild("CameraForUpLayer");
        _camera.GetComponent<AudioSource>().clip = Resources.Load("soundeffect/" + name) as AudioClip;
        _camera.GetComponent<AudioSource>().Play();
    }

    public void setBGMOn(bool on)
    {
        
        AudioSource source; ;
        // A parent named "MainPanel" means the music is on "Main Camera"; anywhere else it is on
        // "CameraForUpLayer".
        if (transform.parent.name == "MainPanel")
        {
            source = (AudioSource)GameObject.Find("Main Camera").GetComponent(typeof(AudioSource));
        }
        else
        {
            source = (AudioSource)GameObject.Find("CameraForUpLayer").GetComponent(typeof(AudioSource));
        }
        if (on)
        {
            source.Play();
        }
        else
        {
            
            // Pause rather than Stop, so turning music back on resumes from the same position.
            source.Pause();
        }
    }
    void Awake()
    {
        _instance = this;
        // The sixteen child sources must be named AudioSource1 through AudioSource16.
        if (transform.parent.name == "Panel")
        {
            for (int i = 0; i < audioSources.Length; i++)
            {
                audioSources[i] = transform.FindChild("AudioSource" + (i + 1)).GetComponent<AudioSource>();
            }
        }
        // Applies the saved BGM setting, so the camera named in setBGMOn must already exist when
        // this object wakes.
        if (LocalData.getInstance().isBGMOn())
        {
            setBGMOn(true);
        }
        else
        {
            setBGMOn(false);
        }
    }
}
