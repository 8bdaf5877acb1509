/*
 * Backs one answer row of a survey question with bindable text, comment, selection and
 * remaining-character values. Init attaches an answer entry and two callbacks and has to run
 * before Id is read, because Id reads the entry directly. Clear detaches the entry and empties the
 * input field. Typed text reaches _comment through OnInput, which then calls the input callback,
 * while Click calls the click callback.
 */
using DG.Tweening;
using I2.Loc;
using Binding;
using Flibustiers.Client.Assets.System.Core;
using BelneVo.Flibustiers.Client.Api;
using BelneVo.Flibustiers.Common;
using BelneVo.Flibustiers.Common.Utils;
using UnityEngine;
using UnityEngine.UI;
using BelneVo.Flibustiers.Common.Api;
using System;

namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.GUI.PopupComponents.Kingdom
{
	public class SurveyItem : APropertyBindableBehaviour
	{
		[SerializeField]
		private InputFieldEx _input;

		/// <summary>
		/// Null marks the free-form custom answer row: Description then shows the localized
		/// custom-answer title and CommentEnable is false.
		/// </summary>
		private SurveyQuestionAnswerEntry _data;
		private bool _active = false;
		private global::System.Action _onClick = null;
		private global::System.Action _onInput = null;
		private string _comment = String.Empty;

		[Bindable]
		private string CharLeft
		{
			// Counts from the input field's own limit and its current text; with a limit of 200
			// and 35 typed characters it yields "165".
			get { return (_input.characterLimit - _input.text.Length).ToString(); }
		}

		[Bindable]
		private string Description
		{
			get { return _data == null ? ScriptLocalization.Get("SurveyCustomAnswerTitle") : _data.Description; }
		}

		[Bindable]
		public bool CommentEnable { get { return _data != null && Convert.ToBoolean(_data.CommentEnable); } }

		[Bindable]
		public bool IsEmpty => StringUtil.IsNullOrEmpty(_comment);

		[Bindable]
		public string Comment
		{
			get { return _comment; }
			set { _comment = value; }
		}

		[Bindable]
		public bool IsOn
		{
			get { return _active; }
			set
			{
				_active = value;
				// Rebinds every property, not just IsOn, so all bindings that depend on the
				// selection refresh too.
				RebindAll();
			}
		}

		public uint Id { get { return _data.Id; } }

		public void Init(SurveyQuestionAnswerEntry data, global::System.Action onClickAction = null, global::System.Action onInputAction = null)
		{
			// Resets the comment before binding so a reused row starts with an empty comment
			// value.
			_comment = String.Empty;
			_data = data;
			_onClick = onClickAction;
			_onInput = onInputAction;
			MakeBindReadyAndRebindAll();
		}

		public void Clear()
		{
			_comment = String.Empty;
			_data = null;
			_onClick = null;
			if (_input != null)
			{
				_input.text = String.Empty;
			}

			RebindAll();
		}

		/// <summary>
		/// Raises Comment and IsEmpty, and CharLeft too because the counter reads the input field,
		/// not _comment.
		/// </summary>
		public void OnInput(string text)
		{
			_comment = text;
			RaisePropertyChanged("Comment");
			RaisePropertyChanged("IsEmpty");
			RaisePropertyChanged("CharLeft");

			if (_onInput != null)
				_onInput();
		}

		public void Click()
		{
			if (_onClick != null)
				_onClick();
		}
	}
}
