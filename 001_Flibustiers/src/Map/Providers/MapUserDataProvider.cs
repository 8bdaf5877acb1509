/*
 * Decides how a map cell relates to the current user (self, alliance, enemy or none) from its
 * location, march and alliance ids. It also forwards alliance change events. User and alliance ids
 * are read live from the statically imported game State on every access, so they reflect any
 * change of alliance immediately.
 */
using static Flibustiers.Client.Assets.System.Core.Game;
using Map.Objects;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;

namespace Map.Providers
{
    public class MapUserDataProvider
    {
        private readonly MapContext _mapContext;

        public MapUserDataProvider(MapContext mapContext)
        {
            _mapContext = mapContext;
        }

        public AllianceId UserAllianceId => State.AlliancesManager.UserAllianceId;
        public UserId UserId => State.StartUserInfo.UserId;

        public CellOwnerType GetOwnerType(MapCell cell)
        {
            var data = cell.Data;

            // Only cities, resource generators, alliance halls and fortresses can have an owner.
            // Every other cell type falls through to None.
            if (AnyType(cell.ObjectType, KingdomCellObjectType.UserCity, KingdomCellObjectType.ResourceGenerator, KingdomCellObjectType.AllianceHall, KingdomCellObjectType.Fortress))
            {
                var clanId = this.UserAllianceId;
                var userLocation = _mapContext.User.Location;
                // A cell counts as Self either when it is the user's own location or when a march
                // belonging to the user occupies it.
                if (userLocation.X == cell.X && userLocation.Y == cell.Y || data.MarchId != null && data.MarchId.UserId.Equals(this.UserId))
                    return CellOwnerType.Self;

                // The alliance check is skipped entirely when the user has no alliance. Otherwise
                // the city's alliance or the occupying march's alliance must match the user's.
                if (clanId != null)
                {
                    if (data.CityAllianceId != null && data.CityAllianceId.Equals(this.UserAllianceId) || data.MarchAllianceId != null && data.MarchAllianceId.Equals(this.UserAllianceId))
                        return CellOwnerType.Alliance;
                }

                // Any remaining user city is Enemy, but a generator is Enemy only while some march
                // occupies it. Unoccupied generators, and unmatched halls and fortresses, end as
                // None.
                var isEnemyCity = cell.ObjectType == KingdomCellObjectType.UserCity;
                var isEnemyDeposit = cell.ObjectType == KingdomCellObjectType.ResourceGenerator && data.MarchId != null;

                if (isEnemyCity || isEnemyDeposit)
                    return CellOwnerType.Enemy;
            }

            return CellOwnerType.None;
        }

        public void SubscribeUserAllianceChanged(Lifetime lifetime, System.Action listener)
        {
            // Both a change to alliance info and a change of the user's alliance trigger the same
            // parameterless listener under one lifetime.
            State.AlliancesManager.SubscribeAllianceInfoChanged(lifetime, info => listener());
            State.AlliancesManager.SubscribeUserAllianceChanged(lifetime, info => listener());
        }

        public bool IsPlayer(UserId userId)
        {
            return UserId.Equals(userId);
        }

        /// <summary>
        /// Linear scan over the params array, returning true on the first match and false for an
        /// empty list.
        /// </summary>
        private bool AnyType(KingdomCellObjectType source, params KingdomCellObjectType[] any)
        {
            foreach (var type in any)
                if (type == source)
                    return true;

            return false;
        }
    }
}
