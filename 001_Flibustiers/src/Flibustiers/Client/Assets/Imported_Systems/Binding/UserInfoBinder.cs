/*
 * Shows a user's profile in a UserInfoWidget: Awake gets the value getter through Init, and each
 * Bind passes the getter's current UserInfoCropped to the widget's Init.
 */
using System;
using Binding;
using Flibustiers.Client.Assets.System.Scripts.Components.GUI;
using BelneVo.Flibustiers.Common.Api;
using UnityEngine;

namespace Flibustiers.Client.Assets.Imported_Systems.Binding {
    public class UserInfoBinder : ABinder {
        [SerializeField] private UserInfoWidget _userInfoWidget;

        private Func<UserInfoCropped> _getter;

        protected override void Bind(bool init) {
            _userInfoWidget.Init(_getter());
        }

        private void Awake() {
            Init(ref _getter, true);
        }
    }
}
