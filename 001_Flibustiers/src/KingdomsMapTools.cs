/*
 * Lays out the kingdom list as a grid of tile cells and creates kingdom tooltips. GetTileInfoMap
 * fills a 6-column grid with empty cells. It then walks the rows inside a two-cell border, putting
 * up to four consecutive kingdoms into each of the two interior cells per row, in list order.
 * CreateTooltip instantiates the view's tooltip template under its canvas and initialises it.
 */
using BelneVo.Flibustiers.Common.Api;
using System.Collections.Generic;
using UnityEngine;

public class KingdomsMapTools
{
    public static KingdomTileInfo[,] GetTileInfoMap(List<KingdomInfoCropped> kingdomsList)
    {
        int widthInKingdoms = 4, height = 2, leftRightBorder = 2, topBottomBorder = 2;
        int tileSummaryHeigh = height * widthInKingdoms;

        int widthInTiles = height + leftRightBorder * 2, heightInTiles;
        int kingdomsCount = kingdomsList.Count;
        // Each interior row holds 8 kingdoms (two cells of four), so this is ceil(count / 8). For
        // example, 19 kingdoms need 2 + 1 = 3 rows, plus 4 border rows makes 7. An empty list
        // gives 4 rows, all empty.
        int totalTilesHeight = kingdomsCount / tileSummaryHeigh + (kingdomsCount % tileSummaryHeigh == 0 ? 0 : 1);
        totalTilesHeight += topBottomBorder * 2;
        heightInTiles = totalTilesHeight;

        int iterator = 0;
        // Indexed as [column, row]; the row loop below uses i as the second index.
        KingdomTileInfo[,] map = new KingdomTileInfo[widthInTiles, heightInTiles];
        for (int j = 0; j <= map.GetUpperBound(0); j++)
        {
            for (int k = 0; k <= map.GetUpperBound(1); k++)
            {
                map[j, k] = new KingdomTileInfo { IsEmpty = true };
            }
        }
        // Border cells keep the empty cells created above.
        for (int i = topBottomBorder; i < totalTilesHeight - topBottomBorder; i++)
        {
            for (int j = leftRightBorder; j < widthInTiles - leftRightBorder; j++)
            {


                if (iterator < kingdomsCount)
                {
                    int count = kingdomsCount - iterator;
                    // Takes min(remaining, 4). With 19 kingdoms the cells get 4, 4, 4, 4, 3, and
                    // the last interior cell stays empty.
                    count = count < widthInKingdoms ? count : widthInKingdoms;

                    List<KingdomInfoCroppedEx> test = new List<KingdomInfoCroppedEx>();
                    foreach(var t in kingdomsList.GetRange(iterator, count))
                    {
                        // Each kingdom is wrapped with its index in the full list, found by
                        // IndexOf, so an entry equal to an earlier one gets the earlier index.
                        test.Add(new KingdomInfoCroppedEx(t, kingdomsList.IndexOf(t)));
                    }

                    map[j, i] = new KingdomTileInfo { IsEmpty = false, KingdomsList = test };
                    iterator += count;

                }
                else
                {
                    map[j, i] = new KingdomTileInfo { IsEmpty = true };
                }
            }
        }
        return map;
    }

    public static KingdomTooltip CreateTooltip(Transform target, KingdomInfoCroppedEx info, KingdomsMapView map)
    {
        KingdomTooltip tooltip = GameObject.Instantiate(map.Tooltip);
        // Passing false keeps the template's local values, so the tooltip is not offset by the
        // canvas transform.
        tooltip.transform.SetParent(map.Canvas.transform, false);
        tooltip.transform.localScale = Vector3.one;
        tooltip.Init(target, info, map);
        return tooltip;
    }
}
