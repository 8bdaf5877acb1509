/*
 * A yes/no reply carrying an optional ErrorMessageId. Result is required. ErrorMessageId is
 * written only when it has been assigned and reads as ErrorMessageId.Empty otherwise. True is one
 * shared success instance, and False builds a new failing reply on each call.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class BoolAck : IExtensible
    {
        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true)]
        public bool Result { get; set; }

        [ProtoMember(2)]
        [DefaultValue(ErrorMessageId.Empty)]
        public ErrorMessageId ErrorMessageId
        {
            get { return __pbn__ErrorMessageId.GetValueOrDefault(ErrorMessageId.Empty); }
            set { __pbn__ErrorMessageId = value; }
        }
        public bool ShouldSerializeErrorMessageId() { return __pbn__ErrorMessageId != null; }
        public void ResetErrorMessageId() { __pbn__ErrorMessageId = null; }
        private ErrorMessageId? __pbn__ErrorMessageId;

        public BoolAck()
        {
        }

        /// <summary>
        /// Always assigns ErrorMessageId, so ShouldSerializeErrorMessageId is true for every
        /// instance built here, even when the id is Empty.
        /// </summary>
        public BoolAck(bool result, ErrorMessageId errorMessageId = ErrorMessageId.Empty)
        {
            Result = result;
            ErrorMessageId = errorMessageId;
        }

        /// <summary>
        /// Shared by every caller; setting a property on it changes every success reply that uses
        /// it.
        /// </summary>
        public static readonly BoolAck True = new BoolAck(true);

        public static BoolAck False(ErrorMessageId messageId)
        {
            return new BoolAck(false, messageId);
        }

        public override string ToString()
        {
            // For example, new BoolAck(true) prints "Result: True, ErrorMessageId: Empty".
            return String.Format("{0}: {1}, {2}: {3}", nameof(Result), Result, nameof(ErrorMessageId), ErrorMessageId);
        }
    }
}
