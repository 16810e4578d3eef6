// Stand-in of the Unity engine's WWW and WWWForm (the engine can't be had here): real HTTP in the
// background. The setting WWW_REDIRECT, as in "https://foxtheme.example=http://127.0.0.1:5080",
// replaces the start of a URL.
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW
    {
        static readonly HttpClient client = new HttpClient();
        readonly Task task;
        readonly int madeFrame = Engine.frame;

        public byte[] bytes { get; private set; } = new byte[0];
        /// <summary>Null on success.</summary>
        public string error { get; private set; }

        public WWW(string url) : this(url, null) { }

        public WWW(string url, WWWForm form)
        {
            string[] redirect = (Environment.GetEnvironmentVariable("WWW_REDIRECT") ?? "").Split('=', 2);
            if (redirect.Length == 2 && url.StartsWith(redirect[0])) url = redirect[1] + url.Substring(redirect[0].Length);
            task = Task.Run(async () =>
            {
                try
                {
                    HttpResponseMessage response = form == null ? await client.GetAsync(url) : await client.PostAsync(url, form.content);
                    bytes = await response.Content.ReadAsByteArrayAsync();
                    if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
                catch (Exception e)
                {
                    error = e.Message;
                }
            });
        }

        /// <summary>Never true in the frame that made the request.</summary>
        public bool isDone => task.IsCompleted && Engine.frame > madeFrame;
        /// <summary>
        /// Progress is only ever 0 or 1 in this stub, unlike Unity's WWW, which reports fractions
        /// while downloading.
        /// </summary>
        public float progress => isDone ? 1 : 0;
        public string text => Encoding.UTF8.GetString(bytes);

        public Texture2D texture
        {
            get
            {
                var texture = new Texture2D(2, 2);
                texture.LoadImage(bytes);
                return texture;
            }
        }
    }

    public class WWWForm
    {
        internal readonly MultipartFormDataContent content = new MultipartFormDataContent();

        public void AddField(string fieldName, string value) => content.Add(new StringContent(value), fieldName);

        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());

        public void AddBinaryData(string fieldName, byte[] contents) => content.Add(new ByteArrayContent(contents), fieldName, "file.dat");
    }
}
