/*
 * Mirrors a texture left to right into a new texture of the same size, leaving the input
 * unchanged.
 */
using UnityEngine;

//图片变换
public static class BL_ConvertTransform
{
    //左右镜像
    public static Texture2D horizontalFlipPic(Texture2D texture)
    {
        Texture2D flip = new Texture2D(texture.width, texture.height);
        for (int x = 0; x < texture.width; x++)
        {
            for (int y = 0; y < texture.height; y++)
            {
                // Column x goes to width-1-x: four pixels wide, column 0 lands at 3.
                flip.SetPixel(texture.width - 1 - x, y, texture.GetPixel(x, y));
            }
        }
        flip.Apply();
        return flip;
    }
}
