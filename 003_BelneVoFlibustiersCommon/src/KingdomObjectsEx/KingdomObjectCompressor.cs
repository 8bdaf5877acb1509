/*
 * Packs map cell objects into a compact form for transfer, storing each distinct alliance
 * identifier once in the response and only its list index in the cell. One compressor holds one
 * response and one index map, so every cell compressed through it shares a single alliance list. A
 * value of -1 marks a missing alliance, and the decompressor reads the lists back by these
 * indexes.
 */
using System.Collections.Generic;
using BelneVo.Flibustiers.Common.Api;

namespace BelneVo.Flibustiers.Common.KingdomObjectsEx
{
  public class KingdomObjectCompressor
  {
    readonly CompressedKingdomObjectsResponse _result;
    /// <summary>
    /// Maps each alliance already added to its position in AllianceIds, so a repeated alliance
    /// reuses its entry instead of growing the list.
    /// </summary>
    readonly Dictionary<AllianceId, int> _alliancesIndex = new Dictionary<AllianceId, int>();

    public KingdomObjectCompressor()
    {
      _result = new CompressedKingdomObjectsResponse {Rows = new List<CompressedKingdomObjectsRow>()};
    }

    public List<CompressedKingdomObjectsRow> Rows
    {
      get { return _result.Rows; }
    }

    public CompressedKingdomObjectsResponse Result
    {
      get { return _result; }
    }

    /// <summary>
    /// Returns null for a null cell. Each alliance field is packed only where it applies: the city
    /// alliance for cities, the march alliance when a march exists, and the conqueror for alliance
    /// halls. Otherwise the field is -1.
    /// </summary>
    public CompressedKingdomCellObject Compress(KingdomCellObject cellObject, UserId cityOwnerId, bool isAttackImmune, bool isMyNpc, CvCCityData cityData)
    {
      if (cellObject == null)
      {
        return null;
      }
      return new CompressedKingdomCellObject
      {
        ObjectType = cellObject.ObjectType,
        ObjectLevel = cellObject.ObjectLevel,
        MonsterKindId = cellObject.MonsterKindId,
        MonsterHealth = cellObject.MonsterHealth,
        GeneratorKind = cellObject.GeneratorKind,
        CityName = cellObject.CityName,
        CityOwnerId = cityOwnerId,
        CityAllianceId = cellObject.ObjectType == KingdomObjectTypes.City ? CompressAllianceId(cellObject.CityAllianceId) : -1,
        MarchId = cellObject.MarchId,
        MarchAllianceId = cellObject.MarchId != null ? CompressAllianceId(cellObject.MarchAllianceId) : -1,
        ShouldShowCityShield = isAttackImmune,
        AllianceHallId = cellObject.AllianceHallId,
        AllianceHallConqueror = cellObject.ObjectType == KingdomObjectTypes.AllianceHall ? CompressAllianceId(cellObject.AllianceHallConqueror) : -1,
        AllianceHallBonusKind = cellObject.AllianceHallBonusKind,
        LastAttackData = cellObject.LastAttackData,
        IsMyNpc = isMyNpc,
        SatelliteData = SatelliteDataEx.Compress(cellObject.SatelliteData),
        RuinsData = PassiveRuinsDataEx.Compress(cellObject.RuinsData),
        CvCCityData = cityData
      };
    }

    /// <summary>
    /// Example: compressing alliances A, B, A yields 0, 1, 0 and leaves AllianceIds as [A, B].
    /// </summary>
    int CompressAllianceId(AllianceId allianceId)
    {
      if (allianceId == null)
      {
        return -1;
      }
      int result;
      if (_alliancesIndex.TryGetValue(allianceId, out result))
      {
        return result;
      }

      _result.AllianceIds.Add(allianceId);
      // A null placeholder keeps AllianceInfos the same length as AllianceIds, so an index valid
      // for one list is valid for the other.
      _result.AllianceInfos.Add(null);
      result = _result.AllianceIds.Count - 1;
      _alliancesIndex[allianceId] = result;
      return result;
    }
  }
}
