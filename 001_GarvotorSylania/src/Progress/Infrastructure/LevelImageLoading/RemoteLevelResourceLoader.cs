/*
 * Fetches level textures that are not bundled. It returns an AsyncProgressTexture at once and
 * fills it later. A disk cache under the persistent data path is tried first: the file is read
 * through Observable.Start and decoded on the main thread. On a miss, a UnityWebRequest is polled
 * every frame until it is done. The texture is then handed over and written back as PNG in the
 * background. If a download fails to start or its content cannot be taken, a bundled error texture
 * is set instead.
 */
using System;
using System.IO;
using Garvotor.Sylania.Progress.UnityDelivery.Widget;
using UniRx;
using UnityEngine;
using UnityEngine.Networking;
using Unit = UniRx.Unit;

namespace Garvotor.Sylania.Progress.Infrastructure.LevelImageLoading
{
    public class RemoteLevelResourceLoader : ILevelResourceLoader
    {
        /// <summary>
        /// Evaluated once, when the type is first used. The relative paths from GetPath start with
        /// a slash and are appended to it directly.
        /// </summary>
        public static string CacheBaseDirectoryName = System.IO.Path.Combine(UnityEngine.Application.persistentDataPath, "cacheCollections");
        private static string S3Path = "https://images.example/progress-images/";
        /// <summary>
        /// Resources path of the fallback texture, set when a download cannot start or its content
        /// cannot be read.
        /// </summary>
        private static string ErrorTextureAsset = "Sprites/Flags/ab";

        /// <summary>
        /// Creates the Small and Big subfolders that cached files are written into. CreateDirectory
        /// does nothing for a folder that already exists.
        /// </summary>
        public RemoteLevelResourceLoader()
        {
            Directory.CreateDirectory(CacheBaseDirectoryName + "/Small");
            Directory.CreateDirectory(CacheBaseDirectoryName + "/Big");
        }

        public virtual AsyncProgressTexture Load(int level, string type)
        {
            var path = GetPath(level, type);

            var asyncTexture = new AsyncProgressTexture();
            if(ExistsInCache(path))
            {
                var observableS3TextureFromCache = GetStoredTexture(GetCachePath(path));
                // First takes the single decoded texture, and the empty Subscribe starts the
                // chain. The subscription is not kept, so it cannot be cancelled from here.
                observableS3TextureFromCache
                .Do(texture =>
                {
                    asyncTexture.SetTexture(texture);
                })
                .AsUnitObservable()
                .First()
                .Subscribe();
            }
            else
            {
                DownloadS3Texture(path, asyncTexture);
            }

            return asyncTexture;
        }

        private bool ExistsInCache(string path)
        {
            var cachedTexture = GetCachePath(path);
            return File.Exists(cachedTexture);
        }

        private IObservable<byte[]> ReadAllBytesFrom(string textureFile)
        {
            return Observable.Start(
                () => File.ReadAllBytes(textureFile));
        }

        private IObservable<Texture2D> GetStoredTexture(string textureFile)
        {
            // ObserveOnMainThread moves decoding onto the main thread, where Unity texture objects
            // must be created and filled; only the file read runs away from it.
            return ReadAllBytesFrom(textureFile)
                .ObserveOnMainThread()
                .Select(textureBytes =>
                {
                    // The 2 by 2 size is a placeholder that LoadImage replaces with the image's
                    // own size. Passing true marks the texture non-readable, which drops its
                    // CPU-side copy after upload.
                    var texture = new Texture2D(2, 2, TextureFormat.RGBA4444, false);
                    texture.LoadImage(textureBytes, true);
                    return texture;
                });
        }

        private void DownloadS3Texture(string path, AsyncProgressTexture asyncProgressTexture)
        {
            var s3path = GetS3Path(path);
            var loadingImageWebRequest = DownloadTextureRequest(path, asyncProgressTexture, s3path);

            // EveryUpdate emits once per frame, and First completes on the first frame where
            // isDone is true. So the handler runs exactly once, on the main thread.
            Observable
                .EveryUpdate()
                .First(_ => loadingImageWebRequest.isDone)
                .AsUnitObservable()
                .Subscribe(_ =>
                {
                    GetDownloadedImage(path, asyncProgressTexture, loadingImageWebRequest);
                });
        }

        private void GetDownloadedImage(string path, AsyncProgressTexture asyncProgressTexture, UnityWebRequest loadingImageWebRequest)
        {
            try
            {
                var texture = DownloadHandlerTexture.GetContent(loadingImageWebRequest);
                // The texture is handed over before caching, so display does not wait for PNG
                // encoding. An exception thrown while caching also lands in the catch, and the
                // error texture then replaces the downloaded one.
                asyncProgressTexture.SetTexture(texture);
                SaveTextureInCache(path, texture);
            }
            catch(Exception e)
            {
                Debug.LogErrorFormat("Error trying to get downloaded image from {0} : {1}", path, e.Message);
                asyncProgressTexture.SetTexture(Resources.Load<Texture>(ErrorTextureAsset));
            }
        }

        private void SaveTextureInCache(string path, Texture2D texture)
        {
            var encodedTexture = texture.EncodeToPNG();
            var cachedPath = GetCachePath(path);

            WriteBytesInFile(cachedPath, encodedTexture).Subscribe();
        }

        private IObservable<Unit> WriteBytesInFile(string file, byte[] encodedTexture)
        {
            return Observable.Start(
                () => File.WriteAllBytes(file, encodedTexture));
        }

        private UnityWebRequest DownloadTextureRequest(string path, AsyncProgressTexture asyncProgressTexture, string s3path)
        {
            UnityWebRequest loadingImageWebRequest;
            try
            {
                loadingImageWebRequest = UnityWebRequestTexture.GetTexture(s3path);
                loadingImageWebRequest.SendWebRequest();
            }
            catch(Exception e)
            {
                loadingImageWebRequest = null;
                Debug.LogErrorFormat("Error trying to start image download from {0} : {1}", path, e.Message);
                asyncProgressTexture.SetTexture(Resources.Load<Texture>(ErrorTextureAsset));
            }

            return loadingImageWebRequest;
        }

        /// <summary>
        /// For "/Big/Level_007.png" this gives the cacheCollections folder followed by
        /// "/Big/Level_007.png". The same relative path is placed after the remote base in
        /// GetS3Path.
        /// </summary>
        private static string GetCachePath(string path)
        {
            return CacheBaseDirectoryName + path;
        }

        private static string GetS3Path(string path)
        {
            return S3Path + path;
        }

        private static string GetPath(int level, string type)
        {
            var formattedLevel = string.Format("{0:D3}", level);
            return string.Format("/{0}/Level_{1}.png", type, formattedLevel);
        }
    }
}
