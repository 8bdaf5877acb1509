/*
 * Base class for UI screens that a UI manager shows, hides and closes. The nested Internal class
 * exposes the protected lifecycle methods and the lifetime property to code outside the hierarchy.
 */
using Binding;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using Flibustiers.Client.Assets.System.Core;

namespace Flibustiers.Client.Assets.System.Scripts.Components.GUI
{
    public abstract class UIController : APropertyBindableBehaviour
    {
        protected LifetimeDefinition LifetimeDefinition { get; set; }

        protected UIController()
        {
        }

        protected virtual void Show(object data)
        {
            // Rebinds before activation, so the screen becomes visible with current values.
            MakeBindReadyAndRebindAll();
            gameObject.SetActive(true);
        }

        protected virtual void Hide(UIController nextController = null)
        {
            gameObject.SetActive(false);
        }

        protected virtual void Close()
        {
        }

        public virtual void CloseSelf()
        {
            // Closing goes through Game.UI.Manager rather than hiding the object directly.
            Game.UI.Manager.Close(this);
        }

        public virtual void OnBackClick()
        {
            CloseSelf();
        }

        public virtual void PopupWillShown()
        {
        }

        internal static class Internal
        {
            public static void Show(UIController owner, object data)
            {
                owner.Show(data);
            }

            public static void Hide(UIController owner, UIController nextController = null)
            {
                owner.Hide(nextController);
            }

            /// <summary>
            /// Hides first, then runs the Close hook, so a subclass's Close sees the object already
            /// inactive unless Hide is overridden.
            /// </summary>
            public static void Close(UIController owner, UIController nextController = null)
            {
                owner.Hide(nextController);
                owner.Close();
            }

            public static void PopupWillShown(UIController owner)
            {
                owner.PopupWillShown();
            }

            /// <summary>
            /// LifetimeDefinition is set from outside through SetLifetime; UIController itself
            /// never creates it.
            /// </summary>
            public static LifetimeDefinition GetLifetime(UIController owner)
            {
                return owner.LifetimeDefinition;
            }

            public static void SetLifetime(UIController owner, LifetimeDefinition lifetime)
            {
                owner.LifetimeDefinition = lifetime;
            }
        }
    }
}
