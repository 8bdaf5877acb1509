using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using AsyncBundles;
using BundleManifests;
using BundleManifests.Serializations;
using Flibustiers.Client.Assets.System.Core;
using UnityEngine;

namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.Core
{
	public class GameResourcesPathLoader
	{
		#region Private properties
		private readonly BelneVo.Flibustiers.Client.Api.Lifetimes.Lifetime _lifetime;
		private readonly UnityTools.Threading.IDispatcher _dispatcher;
		private IBundleResourceProvider _result;
		private bool _loaded;
		private readonly Utils.Signal _onLoaded;
		private ResourceContainer _resourceContainer;
		private string _cloud_url_root = "https://cdn.example/bundles/Bundles/";
		private string _cloud_url_dev = "https://cdn-test.example/bundles/Bundles/";
		private string _cloud_url_manifest = "https://cdn-test.example/bundles/";

		#endregion

		#region Constructor
		public GameResourcesPathLoader(Client.Api.Lifetimes.Lifetime lifetime, UnityTools.Threading.IDispatcher dispatcher)
		{
			_lifetime = lifetime;
			_dispatcher = dispatcher;
			_onLoaded = new Utils.Signal(lifetime);

			var result = Game.IsDebug ? false : InitForGame();
			if (result)
				return;

			InitForDev();
		}
		#endregion
		
		#region Public properties
		public ResourceContainer ResourceContainer
		{
			get{ return _resourceContainer; }
		}
		#endregion
		#region Private methods

		private bool InitForGame()
		{
			var bundlesSubUrl = GetBundlesSubUrl();
			var localUrl = $"bundles/{bundlesSubUrl}/manifest_binary";
			var cloudUrl = Path.Combine(_cloud_url_root, bundlesSubUrl);
			var useShortName = false;

			if (Game.IsDebug)
			{
				Debug.Log("GameResourcesPathLoader => InitForGame  manifest = " + localUrl);
			}

			var textAsset = Resources.Load<TextAsset>(localUrl);
			if (textAsset == null)
				return false;

			_resourceContainer = BundleManifestSerializer.Deserialize(textAsset.bytes);
			_result = new BundleResourceProvider(_resourceContainer, resource => useShortName
				? CombinePath(cloudUrl, resource.Bundle)
				: BundleResourceProvider.DefaultFormat(cloudUrl, resource));

			_loaded = true;
			_onLoaded.Fire();

			if (Game.IsDebug)
			{
				Debug.Log("GameResourcesPathLoader => InitForGame  manifest = " + localUrl);
			}
			return true;
		}

		private void InitForDev()
		{
			var bundlesSubUrl = GetBundlesSubUrl();
			var bundlesUrl = CombinePath(_cloud_url_dev, bundlesSubUrl);
			var pathTs = Resources.Load<TextAsset>("bundlesroot");
			var version = pathTs == null ? String.Empty : pathTs.text.Trim() + "/";
			var manifestUrl = _cloud_url_manifest + version + bundlesSubUrl + "/" + "manifest_binary.bytes";

			if (Game.IsDebug)
			{
				Debug.Log("GameResourcesPathLoader => InitForDev  manifest = " + manifestUrl);
			}

			Game.CoroutineProvider.StartCoroutine(LoadManifest(manifestUrl, (bool b, byte[] bytes) =>
			{
				if (!b)
				{
					Debug.LogError("GameResourcesPathLoader => InitForDev  failed to load manifest = " + manifestUrl);
					return;
				}
				_resourceContainer = BundleManifestSerializer.Deserialize(bytes);
				_result = new BundleResourceProvider(_resourceContainer, resource =>
					BundleResourceProvider.DefaultFormat(bundlesUrl, resource));
				_loaded = true;
				_onLoaded.Fire();
			}));
		}

		private IEnumerator LoadManifest(string url, Action<bool, byte[]> callback)
		{
			var www = new WWW(url);
			yield return www;
			try
			{
				callback(string.IsNullOrEmpty(www.error), www.bytes);
			}
			finally
			{
				www.Dispose();
			}
		}
		private string GetBundlesSubUrl()
        {
			var bundlesSubUrl = string.Empty;
		
			bundlesSubUrl =
#if UNITY_WEBGL || UNITY_EDITOR
				"webgl"
#elif UNITY_ANDROID
				"android"
#else
				"unknow"
#endif
				+ "/" + GetTextureSupportedFormat();
			return bundlesSubUrl;
		}
		private string GetTextureSupportedFormat()
		{
#if UNITY_SAMPSUNG
			return "astc";
#elif UNITY_ANDROID
			return "etc";
#elif UNITY_WEBGL || UNITY_EDITOR
			return "dxt";
#else 
			return "unknown";
#endif
		}
		#endregion
		#region Public methods

		public IBundleResourceProvider Result
		{
			get { return _result; }
		}

		public bool Loaded
		{
			get { return _loaded; }
		}

		public void SubscribeOnLoaded(Client.Api.Lifetimes.Lifetime lifetime, Action listener)
		{
			if (_loaded)
				listener();
			else
				_onLoaded.Subscribe(lifetime, listener);
		}


		private string CombinePath(params string[] path)
		{
			var combinedPath = string.Empty;
			foreach (var part in path)
			{
				combinedPath = Path.Combine(combinedPath, part);
			}
			return combinedPath;
		}

		#endregion
	}
}
