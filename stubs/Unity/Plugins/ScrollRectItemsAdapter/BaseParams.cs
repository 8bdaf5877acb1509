// Stands in for frame8's Optimized ScrollView Adapter (frame8.Logic.Misc.Visual.UI.ScrollRectItemsAdapter):
// the settings of an adapted scroll view (only named as a base by the game).
using System;

namespace frame8.Logic.Misc.Visual.UI.ScrollRectItemsAdapter
{
    [Serializable]
    public class BaseParams
    {
    }
}
