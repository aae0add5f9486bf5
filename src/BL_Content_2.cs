using UnityEngine;

//绘本预制体上的内容组件,加载绘本后启用
public class BL_Content_2 : MonoBehaviour
{
}
