/*
 * Downloads a picture in a coroutine each time DownloadAndShow is called. On a network or HTTP
 * error it stops and leaves the current texture in place; otherwise it decodes the bytes and puts
 * them on the RawImage only if decoding succeeds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace Garvotor.Sylania.NewsFeed.UnityDelivery
{
    /// <summary>
    /// A card's picture, downloaded from its url and shown once it arrives.
    /// </summary>
    public class RemoteImage : MonoBehaviour
    {
        [SerializeField] private RawImage image;

        public void DownloadAndShow(string url)
        {
            StartCoroutine(Download(url));
        }

        private IEnumerator Download(string url)
        {
            var request = UnityWebRequest.Get(url);
            yield return request.SendWebRequest();
            if (request.isNetworkError || request.isHttpError)
            {
                yield break;
            }

            // LoadImage resizes the texture to the decoded image, so the starting size does not
            // matter.
            var texture = new Texture2D(2, 2);
            if (texture.LoadImage(request.downloadHandler.data))
            {
                image.texture = texture;
            }
        }
    }
}
