/*
 * Decides whether the user is in a war state from the context's own marches and its incoming
 * attacks: either one outbound war march or one incoming attack is enough.
 */
using BelneVo.Flibustiers.Common.Api;

namespace Map.Managers
{
    public class MapWarStateManager
    {
        private MapContext _context;
        
        public MapWarStateManager(MapContext context)
        {
            _context = context;
        }
        
        public bool IsInWarState()
        {
            return HasWarMarches() || HasIncomingAttacks();
        }

        public bool HasIncomingAttacks()
        {
            return !_context.IncomingAttack.IsEmpty;
        }
        
        public bool HasWarMarches()
        {
            bool hasWarStateMarches = false;
            // Scans every march without stopping early, and GetList builds a new list on each
            // call.
            foreach (var marchInfo in _context.UserMarches.GetList())
            {
                hasWarStateMarches |= IsWarMarch(marchInfo);
            }

            return hasWarStateMarches;
        }

        public bool IsWarMarch(MarchInfo marchInfo)
        {
            // A war march is a ToTarget or Scouting march of kind BATTLE, ArmyMarch, HeroMarch or
            // KILLBOUNTY_BATTLE that has destination info. Returning and garrisoned marches do not
            // count.
            return ((MarchState)marchInfo.MarchState == MarchState.ToTarget || (MarchState)marchInfo.MarchState == MarchState.Scouting) &&
                   ((MarchKind)marchInfo.MarchKind == MarchKind.BATTLE || 
                    (MarchKind)marchInfo.MarchKind == MarchKind.ArmyMarch || 
                    (MarchKind)marchInfo.MarchKind == MarchKind.HeroMarch ||
                    (MarchKind)marchInfo.MarchKind == MarchKind.KILLBOUNTY_BATTLE) &&
                   marchInfo.DestinationInfo != null;
        }
    }
}
