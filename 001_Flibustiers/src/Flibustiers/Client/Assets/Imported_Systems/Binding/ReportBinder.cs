/*
 * Passes a ReportWrapper from the source to an AReportContent panel's Init on each Bind, so every
 * rebind reinitialises the panel; Awake uses the AReportContent on the same GameObject when none
 * is assigned.
 */
using System;
using Binding;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;

namespace Flibustiers.Client.Assets.Imported_Systems.Binding
{
    [BindTo(typeof (ReportWrapper))]
    public class ReportBinder : ABinder
    {
        protected override void Bind(Boolean init)
        {
            _widget.Init(_getter());
        }

        private void Awake() {
            if (_widget == null) _widget = GetComponent<AReportContent>();
            Init(ref _getter);
        }

        #region Binding variables
        [SerializeField] private AReportContent _widget;
        private Func<ReportWrapper> _getter;
        #endregion
    }
}
