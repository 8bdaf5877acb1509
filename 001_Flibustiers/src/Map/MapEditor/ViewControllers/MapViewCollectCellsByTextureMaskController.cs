/*
 * Finds the map points whose part of a mask texture matches a colour. The controller subscribes to
 * the brush provider's collect-by-texture-mask event, runs CollectCells with the event's settings
 * and writes the found points back into the event's Result. CollectCells lays a grid of world size
 * × accuracy samples over the texture and tests a block of pixels for each sample against the
 * colour. It turns each sample's world position into a map point through the given converter and
 * counts passing and failing samples per point. The equals type then decides how those per-point
 * counts become the returned points.
 */
using System;
using System.Collections.Generic;
using Map.Converters;
using UnityEngine;
namespace Map.MapEditor.ViewControllers
{
    public class MapViewCollectCellsByTextureMaskController : Map.View.MapViewController
    {
        public MapViewCollectCellsByTextureMaskController()
        {
        }

        protected override void Initialize()
        {
            var brush = GameContextProvider.Get<MapUnityBrushProvider>();
            // The handler stays subscribed only while this controller's LifeTime lasts.
            brush.SubscribeOnCollectByTextureMask(LifeTime, CollectHandler);
        }

        private void CollectHandler(CollectByTextureMaskEvent evt)
        {
            // Result is written back on the event object itself, so whoever raised the event reads
            // the points from it once the handlers have run.
            var result = CollectCells(evt.Converter, evt.UnityWorldWidth, evt.UnityWorldHeight, evt.Texture, evt.Accuracy, evt.Color, evt.Threashold, evt.EqualsType, evt.EqualsPercent, evt.ShowProgress);
            evt.Result = result;
        }

        public Point[] CollectCells(AbstractWorldToPointConverter converter, float unityWorldWidth, float unityWorldHeight, Texture2D texture2D, float accuracy, Color color, float threashold, TextureMaskEqualsType equalsType, float equalsPercent, bool showProgress)
        {
            // Counts of samples that passed the mask test, keyed by map point. Several samples can
            // land on the same point.
            var result = new Dictionary<Point, int>();
            // Counts of samples that failed the mask test, keyed by map point. Later steps use
            // these to reject or weigh down points in result.
            var results = new Dictionary<Point, int>();

            var textureWidth = texture2D.width;
            var textureHeight = texture2D.height;

            // The integer cast truncates. For example, a 100-unit wide world at accuracy 0.5 gives
            // 50 sample columns, and at accuracy 0.257 it gives 25.
            var accuracyWidth = (int)(unityWorldWidth*accuracy);
            var accuracyHeight = (int)(unityWorldHeight*accuracy);

            // Texture pixels tested per sample along X, never fewer than one. For example, a
            // 1024-pixel texture over 50 columns gives 20 pixels, and a 32-pixel texture over 50
            // columns gives 1.
            var texturePixelsX = Math.Max(1, textureWidth/accuracyWidth);
            var texturePixelsY = Math.Max(1, textureHeight/accuracyHeight);

            // Size of one sample in normalized 0..1 texture space, used to spread the pixel
            // sub-samples across the sample's area.
            var cellWidth = 1f/accuracyWidth;
            var cellHeight = 1f/accuracyHeight;

            var total = accuracyWidth*accuracyHeight;
            var count = 0;

            var rate = 10000;
            var rateCurrent = 0;
            try
            {
                for (var x = 0; x < accuracyWidth; x++)
                {
                    for (var y = 0; y < accuracyHeight; y++)
                    {
                        // Normalized position of the sample's top-left corner in the texture, from
                        // 0 up to but excluding 1.
                        var nx = (float)x/accuracyWidth;
                        var ny = (float)y/accuracyHeight;

                        var sampledPixels = 0;
                        var matchedPixels = 0;

                        for (var cx = 0; cx < texturePixelsX; cx++)
                        {
                            for (var cy = 0; cy < texturePixelsY; cy++)
                            {
                                // Offset inside the sample. With 20 sub-samples and a cellWidth of
                                // 0.02, cx = 5 gives 5/20 × 0.02 = 0.005.
                                var rx = (float)cx/texturePixelsX*cellWidth;
                                var ry = (float)cy/texturePixelsY*cellHeight;

                                // The normalized coordinate is converted to a pixel index by
                                // truncation. It stays below the texture size because nx + rx
                                // stays below 1.
                                var tx = (int)((nx + rx)*textureWidth);
                                var ty = (int)((ny + ry)*textureHeight);

                                // The Y axis is flipped because ny counts from the top of the
                                // image, while Unity's GetPixel counts rows from the bottom.
                                var pixel = texture2D.GetPixel(tx, textureHeight - ty - 1);

                                sampledPixels++;
                                // Math2.Equals is passed the threashold value as the tolerance for
                                // deciding whether the pixel matches the colour.
                                if (global::Utils.Math2.Equals(pixel, color, threashold, true))
                                {
                                    matchedPixels++;
                                }
                            }
                        }

                        // A per-sample verdict under the chosen equals type. The final list is
                        // still decided per map point from the combined counts below.
                        if ((equalsType == TextureMaskEqualsType.Complete && matchedPixels == sampledPixels) ||
                            (equalsType == TextureMaskEqualsType.Any && matchedPixels > 0) || 
                            (equalsType == TextureMaskEqualsType.Percent && matchedPixels/(float)sampledPixels >= equalsPercent))
                        {
                            // ny is negated on Z, so the top row of the image maps to Z = 0 and
                            // lower rows go toward negative Z.
                            var position = converter.WorldToPoint(new Vector3(nx*unityWorldWidth, 0, -ny*unityWorldHeight));

                            result.TryGetValue(position, out var value);
                            result[position] = value + 1;
                        }
                        else
                        {
                            var position = converter.WorldToPoint(new Vector3(nx*unityWorldWidth, 0, -ny*unityWorldHeight));

                            results.TryGetValue(position, out var value);
                            results[position] = value + 1;
                        }

                        count++;

                        if (++rateCurrent >= rate)
                        {
                            rateCurrent -= rate;
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }

            var list = new List<Point>();
            // Any keeps every point that had at least one passing sample. Points whose samples all
            // failed never appear in result.
            if (equalsType == TextureMaskEqualsType.Any)
            {
                list.AddRange(result.Keys);
            }
            else if (equalsType == TextureMaskEqualsType.Complete)
            {
                // Complete keeps a point only if none of the samples that landed on it failed.
                foreach (var point in result.Keys)
                {
                    if (!results.ContainsKey(point))
                    {
                        list.Add(point);
                    }
                }
            }
            else if (equalsType == TextureMaskEqualsType.Percent)
            {
                // Percent keeps a point when passes / (passes + fails) reaches equalsPercent. For
                // example, 3 passing and 1 failing sample give 0.75, so the point is kept for
                // equalsPercent 0.7 and dropped for 0.8.
                foreach (var pair in result)
                {
                    var position = pair.Key;
                    var passedSamples = pair.Value;

                    if (results.TryGetValue(position, out var failedSamples))
                    {
                        float sum = passedSamples + failedSamples;

                        if (passedSamples/sum >= equalsPercent)
                        {
                            list.Add(position);
                        }
                    }
                    else if (equalsPercent <= 1f)
                    {
                        list.Add(position);
                    }
                }
            }

            return list.ToArray();
        }
    }
}
