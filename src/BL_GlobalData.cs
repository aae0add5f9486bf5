/*
 * Holds run-wide flags; Awake makes this the static instance.
 */
using UnityEngine;

//本次运行的全局状态
public class BL_GlobalData : MonoBehaviour
{
    public static BL_GlobalData _instance = null;

    //封面已全部加载
    public bool checkTrue;

    void Awake()
    {
        _instance = this;
    }
}
