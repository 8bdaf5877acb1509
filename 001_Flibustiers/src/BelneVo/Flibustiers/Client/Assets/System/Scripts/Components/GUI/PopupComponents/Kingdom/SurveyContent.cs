/*
 * Runs a multi-question survey popup. Show asks the server for the next survey in the current UI
 * language, and FillSurvey displays the question at _surveyIndex and rebinds the view. Clicks on
 * answer rows go through SelectAnswer, which applies the question type's selection rule and
 * refreshes the Next button state. SendAnswer submits the selected items for the current question.
 * Only on a successful result does it advance the index and call FillSurvey again, which closes
 * the popup once the index passes the last question. _answers, _comment and _defaultInput are
 * rebuilt for each question and shared by all these steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using I2.Loc;
using BelneVo.Flibustiers.Common.Api;
using BelneVo.Flibustiers.Common.Utils;
using UnityEngine;
using Game = Flibustiers.Client.Assets.System.Core.Game;

namespace BelneVo.Flibustiers.Client.Assets.System.Scripts.Components.GUI.PopupComponents.Kingdom
{
    public class SurveyContent : global::Flibustiers.Client.Assets.System.Scripts.Components.GUI.PopupContent
    {
        [SerializeField] private SurveyItem _defaultInput;
        [SerializeField] private GenericItemHint _hintPrefab;

        private SurveyEntry _survey;
        private SurveyQuestionEntry _currentQuestion;
        private List<SurveyQuestionId> _passedQustions;
        /// <summary>
        /// Widgets for the current question's answers, reset in FillSurvey. SetupAnswers appends
        /// each bound row, and for comment-only questions _defaultInput is added as the single
        /// entry.
        /// </summary>
        private List<SurveyItem> _answers;
        /// <summary>
        /// First answer of the current question whose CommentEnable is set, or null. It drives the
        /// free-text _defaultInput rather than a regular row.
        /// </summary>
        private SurveyQuestionAnswerEntry _comment;
        /// <summary>
        /// Zero-based position in _survey.Questions. It starts at 0 on each Show and grows by one
        /// after each accepted submission.
        /// </summary>
        private int _surveyIndex;
        /// <summary>
        /// Loot widget whose name preview was last toggled, used by SetupLoot to sync the previous
        /// one with the newly clicked one.
        /// </summary>
        private GenericItemWidget _previewedWidget;

        #region BindProperty

        [Binding.Bindable(ReturnType = typeof(SurveyQuestionType))]
        private Enum QuestionType
        {
            // With no question loaded, the layout falls back to the comment-only type.
            get { return _currentQuestion == null ? SurveyQuestionType.CommentOnly : _currentQuestion.QuestionType; }
        }

        [Binding.Bindable]
        private bool IsLastQuestion
        {
            // True on the final question; e.g. index 2 with 3 questions gives 2 == 3 - 1.
            get { return _survey != null && _surveyIndex == _survey.Questions.Count - 1; }
        }

        [Binding.Bindable]
        private string QuestionCount
        {
            // Shows the one-based position, e.g. the first of five questions formats with 1 and 5.
            get { return string.Format(ScriptLocalization.Get("SurveyСounter"), _survey.Questions.IndexOf(_currentQuestion) + 1, _survey.Questions.Count); }
        }

        [Binding.Bindable]
        private string QuestionTitle
        {
            get { return _survey == null ? string.Empty : string.Format(ScriptLocalization.Get("SurveyQuestion"), _survey.Questions.IndexOf(_currentQuestion) + 1); }
        }

        [Binding.Bindable]
        private string SurveyDescription
        {
            get { return _survey == null ? string.Empty : _survey.Description; }
        }

        [Binding.Bindable]
        private string QuestionDescription
        {
            get { return _currentQuestion == null ? string.Empty : _currentQuestion.Description; }
        }

        [Binding.Bindable]
        private Binding.Collection Loot
        {
            get
            {
                // Any failure while resolving the reward container, including a missing survey,
                // yields the empty default collection.
                try
                {
                    LootContainerDescriptor container = Game.Data.GetLootContainer(_survey.Reward);
                    if (container == null)
                        return Binding.Collection.Default;

                    int size = container.Slots.Count;
                    SlotItem[] data = new SlotItem[size];

                    // Copies the slots into an array so the binding collection gets a fixed
                    // snapshot of the container's items.
                    for (int i = 0; i < size; i++)
                    {
                        data[i] = container.Slots[i];
                    }
                    return new Binding.Collection(data);
                }
                catch
                {
                    return Binding.Collection.Default;
                }
            }
        }

        [Binding.Bindable]
        private Binding.Collection AnswersCollection
        {
            get
            {
                var data = Binding.Collection.Default;
                if (_currentQuestion != null)
                {
                    List<SurveyQuestionAnswerEntry> answers = _currentQuestion.Answers;
                    // For free questions, the comment answer is taken out of the question's own
                    // Answers list (Remove changes that same list). It then appears only as
                    // _defaultInput and not as a selectable row.
                    if (_currentQuestion.QuestionType == SurveyQuestionType.SurveyQuestionTypeFreeQuestion && _comment != null)
                        answers.Remove(_comment);

                    data = new Binding.Collection(answers);
                }

                return data;
            }
        }

        [Binding.Bindable]
        private bool IsNextBtnEnabled
        {
            get
            {
                if (_answers == null || _answers.Count == 0)
                    return false;

                // The button is enabled only when at least one item is on and every selected item
                // that takes a comment has non-empty text. E.g. two selected items, one with
                // CommentEnable and an empty comment, keep the button off.
                var selected = _answers.FindAll(ans => ans.IsOn);
                return selected.Count != 0 && selected.TrueForAll(ans => ans.CommentEnable ? ans.IsOn && !StringUtil.IsNullOrEmpty(ans.Comment) : ans.IsOn);
            }
        }

        #endregion

        protected override void Show(object data)
        {
            // Each opening restarts from the first question of whatever survey the server returns.
            _surveyIndex = 0;
            var region = new Culture
            {
                TwoLetterCode  = LocalizationManager.CurrentLanguageCode
            };
            // The request is asynchronous and base.Show runs right after it, so the bindings are
            // first read with no survey loaded.
            Game.Rpc.GetNextSurvey(region).Then(surv =>
            {
                // A null or empty survey leaves the popup without a survey filled in.
                if (surv == null || surv.Questions.Count == 0)
                    return;

                FillSurvey(surv);
            });

            base.Show(data);
        }

        private void FillSurvey(SurveyEntry survey)
        {
            // Reaching past the last question (index equal to the count) ends the survey by
            // closing the popup.
            if (survey == null || survey.Questions.Count <= _surveyIndex)
            {
                CloseSelf();
                return;
            }

            // _defaultInput is hidden and cleared first so text from the previous question doesn't
            // carry over. It is shown again below only when the question has a comment answer.
            _defaultInput.gameObject.SetActive(false);
            _defaultInput.Clear();

            _survey = survey;
            _currentQuestion = _survey.Questions[_surveyIndex];
            _answers = new List<SurveyItem>();
            var comments = _currentQuestion.Answers.Where(ans => Convert.ToBoolean(ans.CommentEnable)).ToList();

            _comment = comments.Count == 0 ? null : comments.First();

            // Rebinding happens after _survey, _currentQuestion and _comment are set, so every
            // bound getter reads the new question.
            MakeBindReadyAndRebindAll();

            if (!_answers.Contains(_defaultInput) && _comment != null)
            {
                switch (_currentQuestion.QuestionType)
                {
                    // Comment-only: the input is the sole answer, and clicking it routes through
                    // SelectAnswer to turn it on.
                    case SurveyQuestionType.CommentOnly:
                        _defaultInput.gameObject.SetActive(true);
                        _defaultInput.Init(_comment, null, () => SelectAnswer(_defaultInput));
                        _answers.Add(_defaultInput);
                        break;
                    // Free question: the input only collects text. It isn't added to _answers, and
                    // SendAnswer copies its comment onto every selected answer.
                    case SurveyQuestionType.SurveyQuestionTypeFreeQuestion:
                        _defaultInput.gameObject.SetActive(true);
                        _defaultInput.Init(_comment, null, null);
                        break;
                }   
            }
        }

        public void SetupLoot(GameObject gObj, object data, bool isNew)
        {
            // Only freshly created widgets are initialised, so a reused row keeps its existing
            // click handler instead of gaining another.
            if(!isNew)
                return;

            var loot = data as SlotItem;
            var widget = gObj.GetComponent<GenericItemWidget>();
            widget.Init(loot);
            // Before toggling, the previously previewed widget takes this widget's current state,
            // so opening one preview closes the other. E.g. clicking a closed widget sets the old
            // one to closed, then opens this one.
            widget.Click += () =>
                {
                    if(_previewedWidget != null)
                        _previewedWidget.IsNamePreviewOpened = widget.IsNamePreviewOpened;

                        widget.IsNamePreviewOpened = !widget.IsNamePreviewOpened;
                        _previewedWidget = widget;
                };
            widget.MakeBindReadyAndRebindAll();
        }

        public void SetupAnswers(GameObject gObj, object data, bool isNew)
        {
            if(!isNew)
                return;

            var answer = data as SurveyQuestionAnswerEntry;
            var widget = gObj.GetComponent<SurveyItem>();
            // Clicks route to SelectAnswer, and UpdateButton is passed as the row's third callback
            // so IsNextBtnEnabled can be re-evaluated.
            widget.Init(answer, () => SelectAnswer(widget), UpdateButton);

            _answers.Add(widget);
        }

        private void SelectAnswer(SurveyItem answer)
        {
            // CheckBox flips the clicked item. Radio and free questions turn on only the item with
            // the clicked Id; e.g. clicking id 5 among 3, 5, 7 leaves just 5 on. Comment-only just
            // turns the item on.
            switch (_currentQuestion.QuestionType)
            {
                case SurveyQuestionType.CheckBox:
                    answer.IsOn = !answer.IsOn;
                    break;
                case SurveyQuestionType.Radio:
                case SurveyQuestionType.SurveyQuestionTypeFreeQuestion:
                    foreach (var ans in _answers)
                    {
                        ans.IsOn = ans.Id == answer.Id;
                    }
                    break;
                case SurveyQuestionType.CommentOnly:
                    answer.IsOn = true;
                    break;
            }

            RaisePropertyChanged("IsNextBtnEnabled");
        }

        private void UpdateButton()
        {
            RaisePropertyChanged("IsNextBtnEnabled");
        }

        public void SendAnswer()
        {
            var answers = new SubmitedAnswers {
                Answers = new List<SubmitedAnswer>()
            };

            foreach (var answer in _answers)
            {
                // Only items that are on produce a submission, one per selected answer.
                if(!answer.IsOn)
                    continue;

                // For free questions the comment comes from the shared _defaultInput; otherwise it
                // comes from the item itself.
                answers.Answers.Add(
                    new SubmitedAnswer
                    {
                        UserId = Game.State.StartUserInfo.UserId.Id,
                        SurveyId = _survey.Id,
                        QuestionId = _currentQuestion.Id,
                        AnswerId = answer.Id,
                        Comment = _currentQuestion.QuestionType == SurveyQuestionType.SurveyQuestionTypeFreeQuestion ? _defaultInput.Comment : answer.Comment
                    });
            }

            Game.Rpc.CreateSubmitedAnswers(answers).Then(
                res =>
                {
                    // On a failed result the index stays the same, so the same question remains
                    // shown.
                    if(!res.Result)
                        return;

                    // Moving the index and refilling shows the next question, or closes the popup
                    // after the last one.
                    _surveyIndex++;
                    FillSurvey(_survey);
                });
        }

        public void CompleteSurvey()
        {
            // The flag is cleared before the submission, regardless of its result.
            Game.State.HaveSurvey = false;
            SendAnswer();
        }
    }
}
