/*
 * A reduced view of a CvC tournament: its id, one timing record per stage and the overall timing.
 * Stage numbers are 1-based and map onto the list by subtracting First, which is 1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ProtoBuf;

namespace BelneVo.Flibustiers.Common.Api
{
    [ProtoContract]
    public class CvCTournamentInfoCropped : IExtensible
    {
        private IExtension __pbn__extensionData;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true)]
        public CvCTournamentId TournamentId { get; set; } 

        [ProtoMember(2)]
        public List<CvCTournamentStageTiming> TimingList { get; set; }

        [ProtoMember(3, IsRequired = true)]
        public CvCTournamentTiming TournamentTiming { get; set; }

        public bool IsLastStage(CvCStageNumberId stageNumber)
        {
            // The test is true once the stage number reaches the count. With 3 timings, stage 3
            // gives 3 <= 3, which is true, and stage 2 gives false. A larger number also counts as
            // last.
            return TimingList.Count <= (stageNumber.StageNumber - CvCStageNumberId.First.StageNumber + 1);
        }

        public CvCTournamentStageTiming GetTimingForStage(CvCStageNumberId stageNumber)
        {
            // The index is StageNumber minus 1, so stage 1 reads element 0. Unassigned (0), or a
            // number past the list, makes the indexer throw ArgumentOutOfRangeException.
            return TimingList[stageNumber.StageNumber - CvCStageNumberId.First.StageNumber];
        }

        public CvCTournamentInfoCropped()
        {
            TimingList = new List<CvCTournamentStageTiming>();
        }
    }
}
