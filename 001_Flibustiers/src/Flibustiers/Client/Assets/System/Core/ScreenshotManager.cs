/*
 * Connects screenshot detection to a share window. On Android and iPhone a platform observer is
 * created and calls OnScreenshot when a screenshot is taken. On other platforms no observer
 * exists, so only direct calls to OnScreenshot do anything, and sharing just logs an error.
 */
using System.Collections;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using Flibustiers.Client.System.Scripts.SSObserver;
using UnityEngine;
using UnityEngine.Rendering;

namespace Flibustiers.Client.Assets.System.Core
{
    public class ScreenshotManager : AClientManager
    {
        #region fields
        private readonly ISSObserver _ssObserver;

        public ISSObserver ScreenshotObserver
        {
            get{return _ssObserver;}
        }
        #endregion

        #region projct
        public ScreenshotManager(Lifetime lifetime)
        {
            this.lifetime = lifetime;

            // On any other platform _ssObserver stays null.
            if (Application.platform == RuntimePlatform.Android)
            {
                _ssObserver = new Android_SSObserveService(lifetime);
            }
            
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                _ssObserver = new IOS_SSObserveService(lifetime);
            }

            if (_ssObserver != null)
            {
                _ssObserver.ListenScreenshotWasTaken(this.lifetime, OnScreenshot);
            }
        }

        /// <summary>
        /// Valid image bytes are shown directly. Null bytes, or bytes that fail to decode, fall
        /// back to capturing the current screen.
        /// </summary>
        public void OnScreenshot(byte[] imgData = null)
        {
            if(imgData != null){
                var texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
                // LoadImage replaces the texture's size and format with those of the decoded
                // image.
                bool result = texture.LoadImage(imgData);
                if(result){
                    ShareScreenshotWindow.GetInstance().Open(texture);
                    return;
                }
                // A texture that failed to decode is destroyed before the capture fallback so it
                // does not leak.
                UnityEngine.Object.Destroy(texture);
            }

            Game.CoroutineProvider.StartCoroutine(TakeAScreenshot());
        }

        private IEnumerator TakeAScreenshot()
        {
            // ReadPixels must run after rendering finishes, or it would read an incomplete frame.
            yield return new WaitForEndOfFrame();

            var screenshot = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
            screenshot.ReadPixels(new Rect(0f, 0f, Screen.width, Screen.height), 0, 0);
            screenshot.Apply();

            ShareScreenshotWindow.GetInstance().Open(screenshot);
        }
        public void ShareImageToFB(byte[] imgData)
        {
            if (_ssObserver != null)
            {
                _ssObserver.ShareImageToFB(imgData);
            }
            else
            {
                UnityEngine.Debug.LogError("Try to share image when screenshot observer wasn't created");
            }
        }

        /// <summary>
        /// The texture is encoded to PNG bytes first, so it goes through the same observer check as
        /// the byte overload.
        /// </summary>
        public void ShareImageToFB(Texture2D texture)
        {
            ShareImageToFB(texture.EncodeToPNG());
        }
        #endregion
    }
}
