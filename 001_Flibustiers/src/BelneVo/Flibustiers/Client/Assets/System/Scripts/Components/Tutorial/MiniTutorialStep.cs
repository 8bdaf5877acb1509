/*
 * Base class for the mini-tutorial steps above; its helper sends completion to the game's single
 * MiniTutorialManager, so every step writes to the same tutorial progress list.
 */
using System;
using DG.Tweening;
using DG.Tweening.Core;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using Flibustiers.Client.System.Core.Extensions;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Game = Flibustiers.Client.Assets.System.Core.Game;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI.Tabs;
using Flibustiers.Client.Assets.System.Scripts.Components.State;
using Flibustiers.Client.System.Scripts.Components.GUI.Tabs;
using String = System.String;

namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.Tutorial
{
    public class MiniTutorialStep : TutorialStep
    {
        public MiniTutorialStep(Lifetime lifetime)
            : base(lifetime)
        {
        }

        /// <summary>
        /// Follows the manager's rule: the progress pair is added and sent only if the kind has
        /// none yet.
        /// </summary>
        protected void SetStepDone(MiniTutorialKind kind)
        {
            Game.TutorialManager.MiniTutorialManager.SetStepDone(kind);
        }
    }
}
