/*
 * A clan-wars tournament as the events calendar shows it.
 */
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class CvCTournamentCalendarData : IExtensible
    {
        /// <summary>
        /// Required, so NoTournament, the zero value, is still written; the enum skips 1, 3 and 4,
        /// so those numbers have no name.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public CvCCurrentTournamentState TournamentState { get; set; }

        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
    }
}
