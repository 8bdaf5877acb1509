/*
 * Action-service client whose Send has an empty body, so requests passed to it are never sent
 * anywhere.
 */
using System;
using BelneVo.Flibustiers.Common.Api;
using UnityTools.Threading;

namespace Map
{
	public class MapEditorRpc : ActionServiceClient
	{
		public MapEditorRpc(IDispatcher dispatcher) : base(dispatcher)
		{
		}

		protected override void Send(string methodName, object request, Type responseType, IUnityTask callback)
		{
		}
	}
}
