/*
 * Plays the current book's sound: BookAudio finds the active object named namecard plus
 * GameManage.picBookCountNum, e.g. namecard7 for book 7, and uses its AudioSource.
 */
using UnityEngine;

//当前绘本音频播放
public class BL_Audio_Manger : MonoBehaviour
{
    public static BL_Audio_Manger _instance = null;

    void Awake()
    {
        _instance = this;
    }

    //当前绘本封面上的AudioSource
    public static AudioSource BookAudio()
    {
        return GameObject.Find("namecard" + GameManage.picBookCountNum).GetComponent<AudioSource>();
    }

    public void PlayAudio()
    {
        BookAudio().Play();
    }
}
