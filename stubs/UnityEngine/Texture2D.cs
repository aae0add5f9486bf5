// Stand-in for Unity's Texture2D: RGBA pixels in memory, JPEG through the Stb packages.
using System.IO;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
    public class Texture2D : Object
    {
        private byte[] pixels;

        public int width { get; private set; }

        public int height { get; private set; }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new byte[width * height * 4];
        }

        public bool LoadImage(byte[] data)
        {
            ImageResult image = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
            width = image.Width;
            height = image.Height;
            pixels = image.Data;
            return true;
        }

        /// <summary>
        /// Unlike Unity, coordinates are not clamped or wrapped.
        /// </summary>
        public Color GetPixel(int x, int y)
        {
            int i = (y * width + x) * 4;
            return new Color(pixels[i] / 255f, pixels[i + 1] / 255f, pixels[i + 2] / 255f, pixels[i + 3] / 255f);
        }

        public void SetPixel(int x, int y, Color color)
        {
            int i = (y * width + x) * 4;
            pixels[i] = (byte)(color.r * 255 + 0.5f);
            pixels[i + 1] = (byte)(color.g * 255 + 0.5f);
            pixels[i + 2] = (byte)(color.b * 255 + 0.5f);
            pixels[i + 3] = (byte)(color.a * 255 + 0.5f);
        }

        /// <summary>
        /// Does nothing, since the pixels live only in memory; Unity uploads them to the GPU.
        /// </summary>
        public void Apply()
        {
        }

        public byte[] EncodeToJPG()
        {
            MemoryStream jpg = new MemoryStream();
            new ImageWriter().WriteJpg(pixels, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, jpg, 90);
            return jpg.ToArray();
        }
    }
}
