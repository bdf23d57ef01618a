// Stands in for UnityEngine.WWW (a web request over UnityWebRequest, real HTTP; waits as a yield instruction)
// and UnityEngine.WWWForm (form-encoded fields).
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine.Networking;

namespace UnityEngine
{
    public partial class WWW : CustomYieldInstruction, IDisposable
    {
        private readonly UnityWebRequest request;

        public WWW(string url) : this(url, null, null)
        {
        }

        public WWW(string url, WWWForm form) : this(url, form.data, form.headers)
        {
        }

        public WWW(string url, byte[] postData) : this(url, postData, null)
        {
        }

        /// <summary>Sends at once: a GET without post data, else a POST of the data.</summary>
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            request = postData == null
                ? UnityWebRequest.Get(url)
                : new UnityWebRequest(url, UnityWebRequest.kHttpVerbPOST, new DownloadHandlerBuffer(), new UploadHandlerRaw(postData));
            if (headers != null)
            {
                foreach (var header in headers)
                {
                    request.SetRequestHeader(header.Key, header.Value);
                }
            }
            request.SendWebRequest();
        }

        public string url { get; private set; }

        public bool isDone
        {
            get { return request.isDone; }
        }

        public float progress
        {
            get { return request.downloadProgress; }
        }

        public string error
        {
            get { return request.isDone ? request.error : null; }
        }

        public string text
        {
            // Before the download finishes, this returns an empty string without a message, while
            // Unity's WWW also logs an error when the URL is not a file URL.
            get { return request.isDone ? request.downloadHandler.text ?? string.Empty : string.Empty; }
        }

        public byte[] bytes
        {
            get { return request.isDone ? request.downloadHandler.data ?? new byte[0] : new byte[0]; }
        }

        public Dictionary<string, string> responseHeaders
        {
            get { return request.isDone ? request.GetResponseHeaders() : new Dictionary<string, string>(); }
        }

        public Texture2D texture
        {
            get
            {
                var loaded = new Texture2D(2, 2);
                loaded.LoadImage(bytes);
                return loaded;
            }
        }

        public override bool keepWaiting
        {
            get { return !request.isDone; }
        }

        public void Dispose()
        {
            request.Abort();
        }

        public static string EscapeURL(string s)
        {
            if (s == null)
            {
                return null;
            }
            var escaped = new StringBuilder();
            foreach (var value in Encoding.UTF8.GetBytes(s))
            {
                var character = (char)value;
                if (character >= 'a' && character <= 'z' || character >= 'A' && character <= 'Z' || character >= '0' && character <= '9' || "-_.".IndexOf(character) >= 0)
                {
                    escaped.Append(character);
                }
                else if (character == ' ')
                {
                    escaped.Append('+');
                }
                else
                {
                    escaped.Append('%').Append(value.ToString("x2"));
                }
            }
            return escaped.ToString();
        }

        public static string UnEscapeURL(string s)
        {
            return s == null ? null : Uri.UnescapeDataString(s.Replace('+', ' '));
        }
    }

    public partial class WWWForm
    {
        private readonly StringBuilder body = new StringBuilder();

        public WWWForm()
        {
            headers = new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } };
        }

        public Dictionary<string, string> headers { get; private set; }

        public byte[] data
        {
            get { return Encoding.UTF8.GetBytes(body.ToString()); }
        }

        public void AddField(string fieldName, string value)
        {
            if (body.Length > 0)
            {
                body.Append('&');
            }
            body.Append(WWW.EscapeURL(fieldName)).Append('=').Append(WWW.EscapeURL(value));
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString());
        }
    }
}
