/*
 * Models surveys in two shapes. Survey and SurveyQuestion carry English and Russian text side by
 * side, while SurveyEntry and SurveyQuestionEntry carry a single Description. A survey holds a
 * list of questions, and each question holds a list of answers, an optional id, a SurveyId and a
 * question type that defaults to Radio. Ids, survey descriptions and rewards are optional
 * nullable-backed fields with ShouldSerialize and Reset pairs; due times, question texts and
 * question types are required and always written. The two shapes use different field numbers, so
 * one cannot be decoded as the other.
 */
namespace BelneVo.Flibustiers.Common.Api {
    using System.Collections.Generic;
    using System.ComponentModel;
    using ProtoBuf;

    [global::ProtoBuf.ProtoContract()]
    public class Survey : global::ProtoBuf.IExtensible {
        /// <summary>
        /// Questions starts empty so callers can add to it directly; decoding appends into it.
        /// </summary>
        public Survey() {
            this.Questions = new List<SurveyQuestion>();
        }

        [global::ProtoBuf.ProtoMember(1, IsRequired = false)]
        public uint Id {
            // Returns 0 when no id was set, which looks the same as an explicit id of 0 except
            // through ShouldSerializeId.
            get { return this.__pbn__Id.GetValueOrDefault(default(uint)); }
            set { this.__pbn__Id = value; }
        }
        [global::ProtoBuf.ProtoMember(2, IsRequired = false)]
        [DefaultValue("")]
        public string DescriptionEn {
            // Absent text reads as an empty string, matching the DefaultValue attribute.
            get { return this.__pbn__DescriptionEn ?? ""; }
            set { this.__pbn__DescriptionEn = value; }
        }
      
        [global::ProtoBuf.ProtoMember(3, IsRequired = false)]
        [DefaultValue("")]
        public string DescriptionRu {
            get { return this.__pbn__DescriptionRu ?? ""; }
            set { this.__pbn__DescriptionRu = value; }
        }
        
        /// <summary>
        /// Required, so it is written even when 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = true)]
        public ulong DueTimeUTCTicks { get; set; }        

        /// <summary>
        /// The question list is field 6 here. In SurveyEntry the question list is field 4, while in
        /// this class field 4 is DueTimeUTCTicks. These numbers must stay fixed for existing data
        /// to decode.
        /// </summary>
        [global::ProtoBuf.ProtoMember(6)]
        public List<SurveyQuestion> Questions { get; set; }

        [global::ProtoBuf.ProtoMember(7, IsRequired = false)]
        [DefaultValue("")]
        public string Reward {
            get { return this.__pbn__Reward ?? ""; }
            set { this.__pbn__Reward = value; }
        }
        /// <summary>
        /// protobuf-net calls these methods by name and emits a field only while its backing value
        /// is non-null, so an explicitly assigned empty string or 0 is still sent.
        /// </summary>
        public bool ShouldSerializeId() {
            return this.__pbn__Id != null;
        }
        /// <summary>
        /// The Reset methods null the backing field. The getter then falls back to 0 or an empty
        /// string, and the field is dropped from the output.
        /// </summary>
        public void ResetId() {
            this.__pbn__Id = null;
        }
        public bool ShouldSerializeDescriptionEn() {
            return this.__pbn__DescriptionEn != null;
        }
        public void ResetDescriptionEn() {
            this.__pbn__DescriptionEn = null;
        }
        public bool ShouldSerializeDescriptionRu() {
            return this.__pbn__DescriptionRu != null;
        }
        public void ResetDescriptionRu() {
            this.__pbn__DescriptionRu = null;
        }
        public bool ShouldSerializeReward() {
            return this.__pbn__Reward != null;
        }
        public void ResetReward() {
            this.__pbn__Reward = null;
        }

        private ProtoBuf.IExtension __pbn__extensionData;
        ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) {
            return ProtoBuf.Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);
        }

        private uint? __pbn__Id;
        private string __pbn__DescriptionEn;
        private string __pbn__DescriptionRu;
        private string __pbn__Reward;
    }

    /// <summary>
    /// Single-language counterpart of Survey with different numbering: Questions is field 4 and
    /// Reward field 5 here, against 6 and 7 in Survey.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class SurveyEntry : global::ProtoBuf.IExtensible {
        public SurveyEntry() {
            this.Questions = new List<SurveyQuestionEntry>();
        }

        [global::ProtoBuf.ProtoMember(1, IsRequired = false)]
        public uint Id {
            get { return this.__pbn__Id.GetValueOrDefault(default(uint)); }
            set { this.__pbn__Id = value; }
        }
        [global::ProtoBuf.ProtoMember(2, IsRequired = false)]
        [DefaultValue("")]
        public string Description {
            get { return this.__pbn__Description ?? ""; }
            set { this.__pbn__Description = value; }
        }
        
        /// <summary>
        /// DueTimeUTCTicks is field 3 here but field 4 in Survey.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = true)]
        public ulong DueTimeUTCTicks { get; set; }

        [global::ProtoBuf.ProtoMember(4)]
        public List<SurveyQuestionEntry> Questions { get; set; }

        [global::ProtoBuf.ProtoMember(5, IsRequired = false)]
        [DefaultValue("")]
        public string Reward {
            get { return this.__pbn__Reward ?? ""; }
            set { this.__pbn__Reward = value; }
        }
        public bool ShouldSerializeId() {
            return this.__pbn__Id != null;
        }
        public void ResetId() {
            this.__pbn__Id = null;
        }
        public bool ShouldSerializeDescription() {
            return this.__pbn__Description != null;
        }
        public void ResetDescription() {
            this.__pbn__Description = null;
        }
        public bool ShouldSerializeReward() {
            return this.__pbn__Reward != null;
        }
        public void ResetReward() {
            this.__pbn__Reward = null;
        }

        private ProtoBuf.IExtension __pbn__extensionData;
        ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) {
            return ProtoBuf.Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);
        }

        private uint? __pbn__Id;
        private string __pbn__Description;
        private string __pbn__Reward;
    }


    [global::ProtoBuf.ProtoContract()]
    public class SurveyQuestion : global::ProtoBuf.IExtensible {
        /// <summary>
        /// QuestionType is required, so Radio is written when no type is set.
        /// </summary>
        public SurveyQuestion() {
            this.Answers = new List<SurveyQuestionAnswer>();
            this.QuestionType = SurveyQuestionType.Radio;
        }

        [global::ProtoBuf.ProtoMember(1, IsRequired = false)]
        public uint Id {
            get { return this.__pbn__Id.GetValueOrDefault(default(uint)); }
            set { this.__pbn__Id = value; }
        }
        
        /// <summary>
        /// Both language texts are required plain properties. Unlike the optional survey
        /// descriptions, they have no empty-string fallback and start null.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true)]
        public string DescriptionEn { get; set; }
        
        [global::ProtoBuf.ProtoMember(3, IsRequired = true)]
        public string DescriptionRu { get; set; }
        
        [global::ProtoBuf.ProtoMember(4)]
        public List<SurveyQuestionAnswer> Answers { get; set; }

        /// <summary>
        /// SurveyId is a required field of its own; nothing in this class ties it to the Id of the
        /// Survey whose list holds the question.
        /// </summary>
        [global::ProtoBuf.ProtoMember(5, IsRequired = true)]
        public uint SurveyId { get; set; }

        /// <summary>
        /// QuestionType is field 8 here but field 6 in SurveyQuestionEntry.
        /// </summary>
        [global::ProtoBuf.ProtoMember(8, IsRequired = true)]
        public SurveyQuestionType QuestionType { get; set; }

        public bool ShouldSerializeId() {
            return this.__pbn__Id != null;
        }
        public void ResetId() {
            this.__pbn__Id = null;
        }

        private ProtoBuf.IExtension __pbn__extensionData;
        ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) {
            return ProtoBuf.Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);
        }

        private uint? __pbn__Id;
    }

    /// <summary>
    /// Single-text counterpart of SurveyQuestion. Its answers are SurveyQuestionAnswerEntry items,
    /// not SurveyQuestionAnswer items, and Radio is again the starting question type.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class SurveyQuestionEntry : global::ProtoBuf.IExtensible {
        public SurveyQuestionEntry() {
            this.Answers = new List<SurveyQuestionAnswerEntry>();
            this.QuestionType = SurveyQuestionType.Radio;
        }
        
        [global::ProtoBuf.ProtoMember(1, IsRequired = false)]
        public uint Id {
            get { return this.__pbn__Id.GetValueOrDefault(default(uint)); }
            set { this.__pbn__Id = value; }
        }
        
        /// <summary>
        /// Required but with no fallback, so it reads as null until assigned or decoded.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true)]
        public string Description { get; set; }        
        
        [global::ProtoBuf.ProtoMember(3)]
        public List<SurveyQuestionAnswerEntry> Answers { get; set; }

        [global::ProtoBuf.ProtoMember(4, IsRequired = true)]
        public uint SurveyId { get; set; }

        [global::ProtoBuf.ProtoMember(6, IsRequired = true)]
        public SurveyQuestionType QuestionType { get; set; }

        public bool ShouldSerializeId() {
            return this.__pbn__Id != null;
        }
        public void ResetId() {
            this.__pbn__Id = null;
        }

        private ProtoBuf.IExtension __pbn__extensionData;
        ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) {
            return ProtoBuf.Extensible.GetExtensionObject(ref this.__pbn__extensionData, createIfMissing);
        }

        private uint? __pbn__Id;
    }
}
