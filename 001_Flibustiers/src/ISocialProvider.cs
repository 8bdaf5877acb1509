/*
 * Social login contract set up through Init with a Lifetime; login, logout, linking, token fetch,
 * avatar loading and linked-account checks each return a UnityTask that completes later.
 */
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityTools.Threading;

public interface ISocialProvider
{
	bool IsLoggedIn { get; }

	void Init(Lifetime lifetime);

	UnityTask<bool> LogIn();

	UnityTask<bool> LogOut();

	UnityTask<BoolAck> Link();

	UnityTask<bool> Unlink();

	UnityTask<RegistrationResponse> GetLogintToken();

	UnityTask<Texture2D> GetSocialAvatar(string id);

	UnityTask<LinkedUserResponse> CheckLinkedAccount();
}
