// Stands in for the engine's UnityEngine.WWW: a GET of a URL (http or file://) through UnityWebRequest; a coroutine
// may yield it until isDone.
using System;
using UnityEngine.Networking;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private readonly UnityWebRequest request;

        public WWW(string url)
        {
            request = UnityWebRequest.Get(url);
            request.SendWebRequest();
        }

        public override bool keepWaiting
        {
            get { return !request.isDone; }
        }

        public bool isDone
        {
            get { return request.isDone; }
        }

        public string error
        {
            get { return request.error; }
        }

        public byte[] bytes
        {
            get { return request.isDone ? request.downloadHandler.data ?? new byte[0] : new byte[0]; }
        }

        public string text
        {
            get { return request.isDone ? request.downloadHandler.text : ""; }
        }

        // A new texture from the body each time; one that does not decode gives a blank 8x8 texture, as the engine
        // shows its error texture.
        public Texture2D texture
        {
            get
            {
                Texture2D tex = new Texture2D(2, 2);
                if (!ImageConversion.LoadImage(tex, bytes))
                {
                    tex = new Texture2D(8, 8);
                }
                return tex;
            }
        }

        public void Dispose()
        {
            request.Dispose();
        }
    }
}
