/*
 * Base for HUD controls that receive a Lifetime, store it, then run the subclass setup through
 * OnInitialize.
 */
using Binding;
using BelneVo.Flibustiers.Client.Api.Lifetimes;

public abstract class AHudControl : APropertyBindableBehaviour
{
	protected Lifetime _lifetime;

	protected abstract void OnInitialize();

	public virtual void Initialize(Lifetime lifetime)
	{
		_lifetime = lifetime;
		OnInitialize();
	}
}
