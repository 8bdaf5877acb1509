/*
 * The events calendar: active, upcoming and archived events.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class CalendarState : IExtensible
    {
        /// <summary>
        /// The same CalendarItemData type is used in all three lists.
        /// </summary>
        [ProtoMember(1)]
        public List<CalendarItemData> ActiveItems { get; set; } = new List<CalendarItemData>();

        /// <summary>
        /// Each list starts empty, so a message that leaves out a section still gives an empty,
        /// non-null list.
        /// </summary>
        [ProtoMember(2)]
        public List<CalendarItemData> UpcomingItems { get; set; } = new List<CalendarItemData>();

        [ProtoMember(3)]
        public List<CalendarItemData> ArchivedItems { get; set; } = new List<CalendarItemData>();

        /// <summary>
        /// Keeps fields this contract doesn't know, so they survive being written back.
        /// </summary>
        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
