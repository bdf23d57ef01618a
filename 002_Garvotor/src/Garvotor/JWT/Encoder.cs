/*
 * Encode joins the base64url header and payload with a dot and appends the HMAC SHA-256 of that
 * text. Decoder recomputes the HMAC through Encoder.Sign and compares it with the third part
 * before decoding the payload.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Garvotor.JWT
{
    /// <summary>
    /// Signs a JSON payload into a JSON Web Token with HMAC SHA-256 (HS256).
    /// </summary>
    public static class Encoder
    {
        private const string Header = "{\"alg\":\"HS256\",\"typ\":\"JWT\"}";

        public static string Encode(string payloadJson, string key)
        {
            var signedPart = Base64Url.Encode(Encoding.UTF8.GetBytes(Header)) + "." +
                             Base64Url.Encode(Encoding.UTF8.GetBytes(payloadJson));
            // The signature covers the exact "header.payload" text, so Decoder signs the received
            // parts verbatim rather than re-encoding them.
            return signedPart + "." + Sign(signedPart, key);
        }

        internal static string Sign(string signedPart, string key)
        {
            // The key text's UTF-8 bytes are the HMAC key, so both sides must use the same key
            // string.
            using (var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(key)))
            {
                return Base64Url.Encode(hmac.ComputeHash(Encoding.UTF8.GetBytes(signedPart)));
            }
        }
    }

    /// <summary>
    /// Reads a JSON Web Token signed with HS256 back into its JSON payload, refusing a wrong signature.
    /// </summary>
    public static class Decoder
    {
        public static string DecodeIntoString(string token, string key)
        {
            var parts = token.Split('.');
            if (parts.Length != 3)
            {
                throw new ArgumentException("Token must consist of 3 delimited by dot parts");
            }
            // A token altered in its header or payload fails here, before anything is decoded.
            if (Encoder.Sign(parts[0] + "." + parts[1], key) != parts[2])
            {
                throw new SignatureVerificationException();
            }
            return Encoding.UTF8.GetString(Base64Url.Decode(parts[1]));
        }
    }

    public class SignatureVerificationException : Exception
    {
        public SignatureVerificationException() : base("Invalid signature")
        {
        }
    }

    internal static class Base64Url
    {
        public static string Encode(byte[] bytes)
        {
            return Convert.ToBase64String(bytes).TrimEnd('=').Replace('+', '-').Replace('/', '_');
        }

        public static byte[] Decode(string text)
        {
            var padded = text.Replace('-', '+').Replace('_', '/');
            // Restores the padding: a length of 6 gives (4-2)%4 = 2 '=' and a length of 8 gives 0;
            // a length with remainder 1 cannot be valid, and FromBase64String throws
            // FormatException.
            return Convert.FromBase64String(padded + new string('=', (4 - padded.Length % 4) % 4));
        }
    }
}
