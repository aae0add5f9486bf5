using UnityEngine;

//绘本预制体上的翻书组件,加载绘本后启用
public class BL_BookPro : MonoBehaviour
{
}
