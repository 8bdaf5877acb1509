/*
 * Connects an Android Java plugin that watches for screenshots to C# listeners. At load,
 * Initialize registers JavaSSHandler and JavaLogHandler proxies with the Java bridge class. Java
 * then calls onSSWasTaken with image data, or onCheckPermission, and the results reach the static
 * listener list through OnScreenshot. Each constructed service feeds pause states into
 * _isBackground and to the Java side, and PauseCoroutine uses that flag to hold callbacks until
 * the app is in the foreground. The listener list, the Java class and the flags are static, so all
 * instances share them.
 */
using System;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using UnityEngine;
using System.Collections.Generic;
using Flibustiers.Client.Assets.System.Core;
using static Flibustiers.Client.Assets.System.Core.Game;
using System.Collections;
using BelneVo.Shared;

namespace Flibustiers.Client.System.Scripts.SSObserver
{
    public class Android_SSObserveService : ISSObserver
    {
        public Android_SSObserveService(Lifetime lifetime)
        {
            _lifetime = lifetime;
            Game.SubscribeOnApplicationPause(_lifetime, SaveResumeTime);
        }



        #region inner classes

        class JavaSSHandler : AndroidJavaProxy
        {
            public JavaSSHandler() : base(ClassOf("JavaSSHandler")) { }

            public void onSSWasTaken(AndroidJavaObject imgData)
            {
                // Screenshots that arrive before game state is initialized are dropped, and
                // listeners are not told.
                if (!State.Initialized)
                    return;

                if (imgData != null)
                {
                    var image = imgData.Get<AndroidJavaObject>("Buffer");

                    if (image != null)
                    {
                        var buffer = AndroidJNIHelper.ConvertFromJNIArray<byte[]>(image.GetRawObject());

                        // A real image is handed on later, through PauseCoroutine. A missing
                        // object or buffer is reported at once as null.
                        CoroutineProvider.StartCoroutine(PauseCoroutine(() =>
                            {
                                OnScreenshot(buffer);
                            }));
                        return;
                    }
                }
                OnScreenshot(null);
            }


            public void onCheckPermission()
            {
                switch (NativeGallery.CheckPermission(true))
                {
                    case NativeGallery.Permission.Granted:
                        OnPermissonGranted();
                        break;
                    case NativeGallery.Permission.Denied:
                        OnScreenshot(null);
                        break;
                    case NativeGallery.Permission.ShouldAsk:
                        // _shouldAskPermission is static, so the system prompt is shown at most
                        // once per process. Later ShouldAsk results report a null screenshot.
                        if (_shouldAskPermission)
                        {
                            _shouldAskPermission = false;
                            NativeGallery.RequestPermission(true);
                            // After the request, the check runs again once the app is back in the
                            // foreground, so the new permission state is read.
                            CoroutineProvider.StartCoroutine(PauseCoroutine(onCheckPermission));
                        }
                        else
                        {
                            OnScreenshot(null);
                        }
                        break;
                    default:
                        break;
                }
            }


            IEnumerator PauseCoroutine(Action callbackAction)
            {
                // Waits two frames before looking at _isBackground, then waits every frame while
                // the app stays paused.
                yield return null;
                yield return null;

                while (_isBackground)
                    yield return null;

                callbackAction();
            }
        }

        class JavaLogHandler : AndroidJavaProxy
        {
            public JavaLogHandler() : base(ClassOf("JavaLogHandler")) { }

            public void logMessage(string message)
            {
                Debug.Log(message);
            }
        }

        #endregion



        #region fields

        const string class_name = "com.plugin.dorbero.androidssobserver";

        Lifetime _lifetime;

        static List<Action<byte[]>> _onScreenshotListeners = new List<Action<byte[]>>();
        static AndroidJavaClass javaClass;

        static bool _isBackground;
        static bool _shouldAskPermission = true;

        #endregion

	
        static string ClassOf(string name)
        {
            return class_name + "." + name;
        }


        static void OnScreenshot(byte[] imgData)
        {
            // Each listener runs inside Catch.Error with a message naming this event. imgData can
            // be null when no image was obtained.
            _onScreenshotListeners.ForEach(listener =>
            {
                Catch.Error(() =>
                {
                    listener(imgData);
                }, "Exception while firing event Android_SSObserverService -> OnScreenshot");
            });
        }

        public void ListenScreenshotWasTaken(Lifetime lifetime, Action<byte[]> action)
        {
            // The listener is registered against the intersection of the service lifetime and the
            // caller's lifetime.
            var lt = Lifetimes.CreateIntersection(_lifetime, lifetime).Lifetime;
            _onScreenshotListeners.Add(lt, action);
        }


        public void ShareImageToFB(byte[] imgData)
        {
            // Without a Facebook login, a login is started and the share is tried again only if it
            // succeeds. A failed login drops the image.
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

            if (javaClass != null)
                javaClass.CallStatic("shareImageToFB", imgData);
        }

        static void OnPermissonGranted()
        {
            if (javaClass != null)
                javaClass.CallStatic("onPermissonGranted");
        }


        [RuntimeInitializeOnLoadMethod]
        static void Initialize ()
        {
            var className = ClassOf("JavaSSBridge");
            javaClass = new AndroidJavaClass(className);
            javaClass.CallStatic("registerJavaSSObserver", new JavaSSHandler(), new JavaLogHandler());
        }

        /// <summary>
        /// Stores the pause flag for PauseCoroutine and passes it on to the Java side.
        /// </summary>
        static void SaveResumeTime(bool pause)
        {
            _isBackground = pause;
            if (javaClass != null)
                javaClass.CallStatic("onApplicationPause", pause);
        }
    }
}
