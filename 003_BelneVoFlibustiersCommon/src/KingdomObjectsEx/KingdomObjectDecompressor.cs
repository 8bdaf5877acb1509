/*
 * Rebuilds map cell objects from their packed form, turning alliance indexes back into identifiers
 * and alliance info through the lists of the response given at construction. An index of -1 comes
 * back as null. Every other index must have been produced against this same response, since it is
 * read directly as a list position.
 */
using BelneVo.Flibustiers.Common.Api;

namespace BelneVo.Flibustiers.Common.KingdomObjectsEx
{
  public class KingdomObjectDecompressor
  {
    readonly CompressedKingdomObjectsResponse _source;

    public KingdomObjectDecompressor(CompressedKingdomObjectsResponse source)
    {
      _source = source;
    }

    /// <summary>
    /// Returns null both for a null input and for a cell of type Empty, so empty cells produce no
    /// object.
    /// </summary>
    public KingdomCellObjectRpc Decompress(CompressedKingdomCellObject compressedObject)
    {
      if (compressedObject == null)
      {
        return null;
      }

      if (compressedObject.ObjectType == KingdomObjectTypes.Empty)
      {
        return null;
      }

      // ContextAllianceInfoCropped takes the first non-null info, checking the city alliance, then
      // the march alliance, then the hall conqueror. A null info entry falls through to the next
      // candidate.
      return new KingdomCellObjectRpc
      {
        ObjectType = compressedObject.ObjectType,
        ObjectLevel = compressedObject.ObjectLevel,
        MonsterKindId = compressedObject.MonsterKindId,
        MonsterHealth = compressedObject.MonsterHealth,
        GeneratorKind = compressedObject.GeneratorKind,
        CityName = compressedObject.CityName,
        CityAllianceId = DecompressAllianceId(compressedObject.CityAllianceId),
        MarchId = compressedObject.MarchId,
        MarchAllianceId = DecompressAllianceId(compressedObject.MarchAllianceId),
        AllianceHallId = compressedObject.AllianceHallId,
        AllianceHallConqueror = DecompressAllianceId(compressedObject.AllianceHallConqueror),
        AllianceHallBonusKind = compressedObject.AllianceHallBonusKind,
        ContextAllianceInfoCropped = DecompressAllianceInfo(compressedObject.CityAllianceId) ?? DecompressAllianceInfo(compressedObject.MarchAllianceId) ?? DecompressAllianceInfo(compressedObject.AllianceHallConqueror),
        ShouldShowCityShield = compressedObject.ShouldShowCityShield,
        LastAttackData = compressedObject.LastAttackData,
        IsMyNpc = compressedObject.IsMyNpc,
        SatelliteData = compressedObject.SatelliteData,
        RuinsData = compressedObject.RuinsData,
        CityOwnerId = compressedObject.CityOwnerId
      };
    }

    AllianceId DecompressAllianceId(int allianceId)
    {
      // -1 is the marker for no alliance; any other value is used directly as an index into
      // AllianceIds.
      return allianceId != -1 ? _source.AllianceIds[allianceId] : null;
    }

    AllianceInfoCropped DecompressAllianceInfo(int allianceId)
    {
      return allianceId != -1 ? _source.AllianceInfos[allianceId] : null;
    }
  }
}
