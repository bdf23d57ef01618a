// Stands in for UnityEngine.WWW's URL escaping and UnityEngine.WWWForm (form-encoded fields).
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public partial class WWW
    {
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
