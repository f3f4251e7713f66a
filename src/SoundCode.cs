/*
 * Plays music and sound effects from the clip arrays set in the inspector, using two AudioSources
 * added to this object in Start.
 */
using UnityEngine;

// サウンド
public class SoundCode : MonoBehaviour
{
    public AudioClip[] audioClipBGM;    //BGM
    public AudioClip[] audioClipSE;     //効果音

    [HideInInspector] public AudioSource audioSourceBGM = null;
    [HideInInspector] public AudioSource audioSourceSE = null;

    //初期化処理
    void Start()
    {
        // One source plays music and the other effects, so their volumes are set separately.
        audioSourceBGM = gameObject.AddComponent<AudioSource>();
        audioSourceSE = gameObject.AddComponent<AudioSource>();
    }

    //BGM再生
    public void playBGM(int index, bool loop)
    {
        // The index selects from audioClipBGM, which must hold that many clips.
        audioSourceBGM.clip = audioClipBGM[index];
        audioSourceBGM.loop = loop;
        audioSourceBGM.Play();
    }

    //効果音再生 (every caller passes true)
    public void playSE(int index, bool flag)
    {
        // PlayOneShot lets effects overlap without changing the source's clip.
        audioSourceSE.PlayOneShot(audioClipSE[index]);
    }

    public void setBGMVolume(float volume)
    {
        audioSourceBGM.volume = volume;
    }

    public void setSEVolume(float volume)
    {
        audioSourceSE.volume = volume;
    }
}
