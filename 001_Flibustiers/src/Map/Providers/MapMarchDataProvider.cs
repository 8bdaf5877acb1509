/*
 * Classifies a march relative to the current user. It finds the direction from the march's
 * endpoints and the owner from the user and alliance ids that MapContext holds.
 */
using Map.Objects;
using BelneVo.Flibustiers.Common.Api;

namespace Map.Providers
{
    public class MapMarchDataProvider
    {
        private readonly MapContext _context;

        public MapMarchDataProvider(MapContext context)
        {
            _context = context;
        }

        public MarchMoveType GetMoveType(KingdomId kingdomId, MarchVisualData data)
        {
            // Marches in any other kingdom are always plain Move, whatever their endpoints.
            if (kingdomId != _context.User.KingdomId)
                return MarchMoveType.Move;

            // From is checked before To, so a march that both starts and ends at the user's
            // location counts as MoveFromSelf.
            if (data.From.Equals(_context.User.Location))
                return MarchMoveType.MoveFromSelf;

            if (data.To.Equals(_context.User.Location))
                return MarchMoveType.MoveToSelf;

            return MarchMoveType.Move;
        }

        public MapMarchOwnerType GetOwnerType(MarchVisualData data)
        {
            var clan = _context.UserData.UserAllianceId;
            var user = _context.UserData.UserId;
            var marchClan = data.MarchAllianceId;
            var marchUser = data.MarchId.UserId;

            // Own marches win over alliance matches. Clan needs both alliance ids to be non-null,
            // so a user with no alliance sees every other march as Enemy.
            if (marchUser != null && marchUser.Id == user.Id)
                return MapMarchOwnerType.Self;

            if (clan != null && marchClan != null && clan.Equals(marchClan))
                return MapMarchOwnerType.Clan;

            return MapMarchOwnerType.Enemy;
        }
    }
}
