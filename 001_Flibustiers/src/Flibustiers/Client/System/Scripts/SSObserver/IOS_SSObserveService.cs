/*
 * Receives screenshots from native iOS code and passes them to C# listeners. Native code calls the
 * static OnScreenshot with an unmanaged buffer and its length. The bytes are copied into a managed
 * array, the buffer is freed, and each registered listener gets the copy. The listener list is
 * static and shared by all instances.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using UnityEngine;
using Flibustiers.Client.Assets.System.Core;
using static Flibustiers.Client.Assets.System.Core.Game;
using BelneVo.Shared;


namespace Flibustiers.Client.System.Scripts.SSObserver
{
    public class IOS_SSObserveService : ISSObserver
    {
        public IOS_SSObserveService(Lifetime lifetime)
        {
            _lifetime = lifetime;
        }    
        

        #region exturns

        delegate void ScreenshotAction(IntPtr imgData, int imageLen);

        /// <summary>
        /// MonoPInvokeCallback lets native code call this static method back under AOT.
        /// </summary>
        [AOT.MonoPInvokeCallback(typeof(ScreenshotAction))]
        static void OnScreenshot(IntPtr imgData, int imageLen)
        {
            // When returning early, the native buffer is still freed.
            if (!State.Initialized)
            {
                Marshal.FreeHGlobal(imgData);
                return;
            }
            
            // The bytes are copied before the buffer is freed, so listeners never touch native
            // memory. For example, an imageLen of 1024 gives a 1024-byte array.
            byte[] mangedData = new byte[imageLen];
            Marshal.Copy(imgData, mangedData, 0, imageLen);
            Marshal.FreeHGlobal(imgData);

            _onScreenshotListeners.ForEach(listener =>
            {
                Catch.Error(() =>
                {
                    listener(mangedData);
                }, "Exception while firing event IOS_SSObserverService -> OnScreenshot");
            });
        }

        #endregion
        

        #region fields

        Lifetime _lifetime;
        static List<Action<byte[]>> _onScreenshotListeners = new List<Action<byte[]>>();

        #endregion
        

        public void ListenScreenshotWasTaken(Lifetime lifetime, Action<byte[]> action)
        {
            var lt = Lifetimes.CreateIntersection(_lifetime, lifetime).Lifetime;
            // The listener is tied to the intersection of the service lifetime and the caller's
            // lifetime.
            _onScreenshotListeners.Add(lt, action);
        }


        public void ShareImageToFB(byte[] imgData)
        {
            if (!Game.State.SocialManager.IsFacebookLoggedIn)
            {
                var data = imgData;
                Game.State.SocialManager.LoginService(SocialPlatformKind.FB).Then(res =>
                {
                    if (res)
                    {
                        ShareImageToFB(data);
                    }
                });
                return;
            }
        }

		[RuntimeInitializeOnLoadMethod]
        static void Initialize ()
        {
        }
    }
}
