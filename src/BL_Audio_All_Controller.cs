/*
 * Audio control for the whole scene: Awake publishes the instance, one call stops the AudioSource
 * on every active object, another seeks the current book's audio.
 */
using UnityEngine;

//全部音频控制
public class BL_Audio_All_Controller : MonoBehaviour
{
    public static BL_Audio_All_Controller _instance = null;

    //音频停止点
    public int stopAudio;

    void Awake()
    {
        _instance = this;
    }

    public void SetAudioStop()
    {
        foreach (AudioSource audio in FindObjectsOfType<AudioSource>())
        {
            audio.Stop();
        }
    }

    public void SetAudioTimeValueChange(float time)
    {
        BL_Audio_Manger.BookAudio().time = time;
    }
}
