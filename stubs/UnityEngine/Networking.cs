// Stand-in for UnityEngine.Networking: http(s) through HttpClient, file:// URLs and plain absolute
// paths from disk. A request completes when it is sent.
using System;
using System.IO;
using System.Net.Http;

namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
    }

    public class DownloadHandler
    {
        public byte[] data;
    }

    public class UnityWebRequest : IDisposable
    {
        private static readonly HttpClient http = new HttpClient();

        public string url;
        public DownloadHandler downloadHandler = new DownloadHandler();
        public bool isNetworkError;
        public bool isHttpError;
        public string error;

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest { url = uri };
        }

        /// <summary>
        /// Blocks until the whole response is read and completes at once, unlike Unity, where the
        /// request runs in the background.
        /// </summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            try
            {
                Uri uri = new Uri(url);
                if (uri.IsFile)
                {
                    downloadHandler.data = File.ReadAllBytes(uri.LocalPath);
                }
                else
                {
                    using (HttpResponseMessage response = http.GetAsync(uri).Result)
                    {
                        isHttpError = !response.IsSuccessStatusCode;
                        error = isHttpError ? "HTTP/1.1 " + (int)response.StatusCode : null;
                        downloadHandler.data = response.Content.ReadAsByteArrayAsync().Result;
                    }
                }
            }
            catch (Exception e)
            {
                isNetworkError = true;
                error = e.GetBaseException().Message;
            }
            return new UnityWebRequestAsyncOperation();
        }

        public void Dispose()
        {
        }
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri)
        {
            return UnityWebRequest.Get(uri);
        }
    }

    public static class DownloadHandlerTexture
    {
        public static Texture2D GetContent(UnityWebRequest www)
        {
            Texture2D texture = new Texture2D(1, 1);
            texture.LoadImage(www.downloadHandler.data);
            return texture;
        }
    }

    public static class UnityWebRequestMultimedia
    {
        public static UnityWebRequest GetAudioClip(string uri, AudioType audioType)
        {
            return UnityWebRequest.Get(uri);
        }
    }

    public static class DownloadHandlerAudioClip
    {
        public static AudioClip GetContent(UnityWebRequest www)
        {
            // Decodes nothing and names the clip by its URL; Unity builds the clip from the
            // downloaded audio.
            return new AudioClip { name = www.url };
        }
    }
}
