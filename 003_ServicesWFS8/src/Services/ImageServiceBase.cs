/*
 * Reads a word-game board and tile rack out of a screenshot bitmap. It locates the grid cells,
 * classifies each cell by sampling colours around its letter area, and cleans black-and-white cell
 * images by whitening corners, borders and nearby pixels. Subclasses supply the layout-specific
 * steps through the abstract members, and the concrete methods here combine them:
 * GetBoardGridCellDictionary awaits GetBoardRectangleAsync, bounds-checks the result and slices it
 * into cells, and GetBoardCellType samples points from GetPositionsToAccesCellType, reduces them
 * in GetDominatingColor and matches the result against the ColorSet lists. The injected ColorSet
 * and IgnoreEdges are the only shared state. Several methods edit the bitmap they are given and
 * return that same instance, while CropImage, CropToLetter and ConvertToOnlyShowGridColor build
 * new bitmaps.
 */
using Models.Interfaces;
using Models.Models;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Position = Models.Models.Position;

namespace ServicesWFS8.Services
{
    /// <summary>
    /// Subclasses must implement all nine abstract members. CleanCellFromBordersAndPoints relies on
    /// three of them working together: GetBoardLetterRectangle, GetCellRectanglesToPaint(SKRectI,
    /// SKRectI) and RemoveBlackBorders.
    /// </summary>
    public abstract class ImageServiceBase : IImageService2
    {
        public abstract Task<RectanglePlus> GetBoardRectangleAsync(SKBitmap sKBitmap);
        /// <summary>
        /// Called with real board coordinates during classification, and also by
        /// GetCellRectanglesToPaint(SKBitmap) with a rectangle anchored at (0,0) that spans a
        /// single cell bitmap. Implementations therefore must work for rectangles at any origin.
        /// </summary>
        public abstract SKRectI GetBoardLetterRectangle(SKRectI cellRectangle);
        public abstract Position GetPositionToAccesCellType(SKRectI letterRectangle);
        public abstract Task<GridCellDictionary> GetRackGridCellDictionary(SKBitmap screenshotSKBitmap, GridCellDictionary boardCellDictionary);
        public abstract Task<SKBitmap> PreProcessCellForOCRNoCrop(SKBitmap cellBitmap, bool useUmlauts);
        public abstract SKBitmap ConvertToBlackAndWhite(SKBitmap originalBitmap);
        public abstract SKBitmap RemoveBlackBorders(SKBitmap bitmap, bool useUmlauts);
        public abstract int GetCornerPaintSize(SKBitmap bwCellBitmap);
        public abstract List<SKRectI> GetCellRectanglesToPaint(SKRectI cellRectangle, SKRectI letterRectangle);

        /// <summary>
        /// Reference colour lists for every IsColorMatch check in this class. GetBoardCellType also
        /// reads its SolverApp value to decide whether QW and QL bonuses exist.
        /// </summary>
        public IColorSet ColorSet { get; }
        /// <summary>
        /// Chooses which edges of a letter rectangle are sampled and how many positions each edge
        /// is split into. It also holds the colours that are dropped before the dominant colour is
        /// counted.
        /// </summary>
        public IgnoreEdges IgnoreEdges { get; }

        public ImageServiceBase(IColorSet colorSet, IgnoreEdges ignoreEdges)
        {
            ColorSet = colorSet;
            IgnoreEdges = ignoreEdges;
        }

        /// <summary>
        /// Classifies a board cell from the single colour that GetDominatingColor derives around
        /// its letter rectangle. The checks run in a fixed order and the first match wins, so a
        /// colour within reach of both the TL and the DL lists is reported as TL. Anything that
        /// matches no list falls through to Letter. That includes the Transparent colour returned
        /// when no sample survives filtering, unless some list holds a colour near black, because
        /// alpha is never compared.
        /// </summary>
        public virtual CellTypeEnm GetBoardCellType(SKBitmap boardBitmap, SKRectI letterRectangle, GridCellDictionary gridCells, int x, int y)
        {
            SKColor currentPixelColor = GetPixelColorToAccessBoardCellType(boardBitmap, letterRectangle);

            // Per-channel tolerance for the four bonus checks only. For example, sample
            // (200,100,50) matches bonus colour (208,95,50) because every channel differs by at
            // most 10, but it does not match (212,100,50).
            int threshold = 10;

            if (IsColorMatch(currentPixelColor, ColorSet.TL_Bonus_Colors, threshold))
            {
                return CellTypeEnm.TL;
            }

            if (IsColorMatch(currentPixelColor, ColorSet.DL_Bonus_Colors, threshold))
            {
                return CellTypeEnm.DL;
            }

            if (IsColorMatch(currentPixelColor, ColorSet.TW_Bonus_Colors, threshold))
            {
                return CellTypeEnm.TW;
            }

            if (IsColorMatch(currentPixelColor, ColorSet.DW_Bonus_Colors, threshold))
            {
                return CellTypeEnm.DW;
            }

            // Uses IsColorMatch's default tolerance of 20, which is wider than the bonus checks.
            // Because it runs after them, a colour close to both a bonus colour and a tile colour
            // is still reported as a bonus.
            if (IsColorMatch(currentPixelColor, ColorSet.Tile_Colors))
            {
                return CellTypeEnm.Letter;
            }

            if (IsColorMatch(currentPixelColor, ColorSet.EmptyCell_Grey_Colors))
            {
                return CellTypeEnm.Empty;
            }

            // QW and QL are tested only for this SolverApp value, and only after the tile and
            // empty checks have failed. A colour that is also near a tile colour is therefore
            // reported as Letter, not as a quad bonus.
            if (ColorSet.SolverApp == SolverApp.WordsWithFriends)
            {
                if (IsColorMatch(currentPixelColor, ColorSet.QW_Bonus_Colors))
                {
                    return CellTypeEnm.QW;
                }
                else if (IsColorMatch(currentPixelColor, ColorSet.QL_Bonus_Colors))
                {
                    return CellTypeEnm.QL;
                }
            }

            // Fallback for any colour left unmatched, so an unknown colour is treated as a placed
            // tile rather than as an empty square.
            return CellTypeEnm.Letter;
        }

        /// <summary>
        /// Builds a rectangle covering the whole cell bitmap at the origin, asks the subclass where
        /// the letter sits inside it, and then asks the subclass which areas to paint. For a 40×40
        /// cell bitmap the cell rectangle is (0,0,40,40). FillCornersWhite relies on this overload.
        /// </summary>
        public List<SKRectI> GetCellRectanglesToPaint(SKBitmap cellBitmap)
        {
            var cellRectangle = new SKRectI(0, 0, cellBitmap.Width, cellBitmap.Height);
            var letterRectangle = GetBoardLetterRectangle(cellRectangle);
            return GetCellRectanglesToPaint(cellRectangle, letterRectangle);
        }

        /// <summary>
        /// Shared entry point for board and rack classification. Both therefore go through the same
        /// edge sampling, ignore list and clustering in GetDominatingColor.
        /// </summary>
        public SKColor GetPixelColorToAccessBoardCellType(SKBitmap boardBitmap, SKRectI letterRectangle)
        {
            return GetDominatingColor(boardBitmap, letterRectangle);
        }
        /// <summary>
        /// If the detected board rectangle reaches outside the screenshot, an empty dictionary is
        /// returned instead of cells with coordinates the bitmap cannot supply. The cells are built
        /// without the inward offsets that GetGridCellDictionary accepts.
        /// </summary>
        public async Task<GridCellDictionary> GetBoardGridCellDictionary(SKBitmap sKBitmap)
        {
            var boardRectPlus = await GetBoardRectangleAsync(sKBitmap);

            if (!ValidateBoardRectBounds(sKBitmap, boardRectPlus))
            {
                return new GridCellDictionary();
            }

            return await GetGridCellDictionary(boardRectPlus);
        }
        /// <summary>
        /// Right and Bottom may equal the bitmap width and height because those edges are
        /// exclusive. On a 1080-pixel-wide bitmap, a Right of 1080 passes and 1081 fails. An empty
        /// or inverted rectangle is not rejected here.
        /// </summary>
        private bool ValidateBoardRectBounds(SKBitmap sKBitmap, RectanglePlus boardRectPlus)
        {
            if (boardRectPlus.Rectangle.Left < 0 || boardRectPlus.Rectangle.Right > sKBitmap.Width || boardRectPlus.Rectangle.Top < 0 || boardRectPlus.Rectangle.Bottom > sKBitmap.Height)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Returns the first line, counted from one end of the window, in which enough pixels match
        /// the colours (isColor true) or fail to match them (isColor false). For Vertical each line
        /// is an x column scanned over [yMin, yMax). For Horizontal each line is a y row scanned
        /// over [xMin, xMax). All max bounds are exclusive. The method returns -1 for an invalid or
        /// empty window, or when no line qualifies.
        /// </summary>
        public int GetLinePosition(bool isColor, List<SKColor> color, Direction direction, bool forwards, SKBitmap bitmap, int xMin, int xMax, int yMin, int yMax, decimal colorPercentage, int colorThreshold = 20)
        {
            if (xMin < 0 || xMax > bitmap.Width || yMin < 0 || yMax > bitmap.Height || xMin >= xMax || yMin >= yMax)
            {
                return -1;
            }
            // The share is truncated to a whole pixel count. A 200-pixel line at 0.8 needs 160
            // pixels. A percentage of 0 needs none, so the first line scanned is returned.
            var requiredCount = (int)((direction == Direction.Vertical ? yMax - yMin : xMax - xMin) * colorPercentage);
            // Scanning backwards starts at max - 1 because the max bound is exclusive.
            int axis = forwards ? (direction == Direction.Vertical ? xMin : yMin) : (direction == Direction.Vertical ? xMax - 1 : yMax - 1);

            while (forwards ? axis < (direction == Direction.Vertical ? xMax : yMax) : axis >= (direction == Direction.Vertical ? xMin : yMin))
            {
                int count = 0;
                for (int i = direction == Direction.Vertical ? yMin : xMin; i < (direction == Direction.Vertical ? yMax : xMax); i++)
                {
                    SKColor pixelColor = direction == Direction.Vertical ? bitmap.GetPixel(axis, i) : bitmap.GetPixel(i, axis);

                    // && binds tighter than ||, so each line of this condition is one complete
                    // case: a match counts when searching for the colours, and a non-match counts
                    // when searching for a line that mostly differs from them.
                    if (isColor && IsColorMatch(pixelColor, color, colorThreshold) ||
                        !isColor && !IsColorMatch(pixelColor, color, colorThreshold))
                    {
                        count++;
                    }
                }

                if (count >= requiredCount)
                {
                    return axis;
                }

                axis += forwards ? 1 : -1;
            }

            return -1;
        }

        /// <summary>
        /// Produces the sample points used to judge a cell's colour. Each non-ignored edge is split
        /// into PositionsOnEdge - 1 equal steps, and both corner endpoints are skipped. For
        /// example, with PositionsOnEdge 5, Left 10 and Right 50, xStep is 10 and the top edge
        /// gives x = 20, 30 and 40, each as a pair. With all four edges enabled that makes 4 × 3 ×
        /// 2 = 24 points.
        /// </summary>
        public List<Position> GetPositionsToAccesCellType(SKRectI letterRectangle)
        {
            int left = letterRectangle.Left;
            int right = letterRectangle.Right;
            int top = letterRectangle.Top;
            int bottom = letterRectangle.Bottom;

            // PositionsOnEdge must be at least 2, because a smaller value makes this capacity
            // negative and List throws. With exactly 2 the loops add no points and the caller
            // finds no colour.
            List<Position> points = new List<Position>(4 * (IgnoreEdges.PositionsOnEdge - 2)); // Predefined size for efficiency
            // Float steps keep the positions evenly spread. The int casts below truncate each
            // coordinate toward zero.
            float xStep = (float)(right - left) / (IgnoreEdges.PositionsOnEdge - 1);
            float yStep = (float)(bottom - top) / (IgnoreEdges.PositionsOnEdge - 1);
            // Each interior position yields a pair: one point on the edge line and one point this
            // many pixels toward the centre. Points for the right and bottom edges start on the
            // Right and Bottom coordinates themselves, one past the last pixel column or row the
            // half-open rectangle covers.
            int offset = 3;

            if (!IgnoreEdges.Top)
            {
                for (int i = 1; i < IgnoreEdges.PositionsOnEdge - 1; i++)
                {
                    points.Add(new Position((int)(left + i * xStep), top));
                    points.Add(new Position((int)(left + i * xStep), top + offset));
                }
            }
            if (!IgnoreEdges.Right)
            {
                for (int i = 1; i < IgnoreEdges.PositionsOnEdge - 1; i++)
                {
                    points.Add(new Position(right, (int)(top + i * yStep)));
                    points.Add(new Position(right - offset, (int)(top + i * yStep)));
                }
            }
            if (!IgnoreEdges.Bottom)
            {
                for (int i = 1; i < IgnoreEdges.PositionsOnEdge - 1; i++)
                {
                    points.Add(new Position((int)(left + i * xStep), bottom));
                    points.Add(new Position((int)(left + i * xStep), bottom - offset));
                }
            }
            if (!IgnoreEdges.Left)
            {
                for (int i = 1; i < IgnoreEdges.PositionsOnEdge - 1; i++)
                {
                    points.Add(new Position(left, (int)(top + i * yStep)));
                    points.Add(new Position(left + offset, (int)(top + i * yStep)));
                }
            }
            return points;
        }
        /// <summary>
        /// Older reduction that counts samples by exact colour value and returns the single most
        /// frequent one. It skips out-of-bitmap points, colours in the ignore list, pure white and
        /// pure black. Because the comparison is strict, a tie keeps whichever colour the
        /// dictionary enumerated first. It returns Transparent when nothing is counted.
        /// </summary>
        public SKColor GetDominatingColorOld(SKBitmap boardBitmap, SKRectI letterRectangle)
        {
            List<Position> points = GetPositionsToAccesCellType(letterRectangle);

            List<SKColor> ignoreColors = IgnoreEdges.ColorSetToIgnore;
            Dictionary<SKColor, int> colorCount = new Dictionary<SKColor, int>();

            // Count occurrences of non-ignored colors
            foreach (var point in points)
            {
                // Points that fall outside the bitmap are skipped without notice. Cells at the
                // image border are therefore judged from fewer samples.
                if (point.X >= 0 && point.X < boardBitmap.Width && point.Y >= 0 && point.Y < boardBitmap.Height)
                {
                    SKColor currentColor = boardBitmap.GetPixel(point.X, point.Y);

                    // List.Contains uses exact SKColor equality, alpha included, so a shade one
                    // step away from an ignored colour is still counted. This differs from the
                    // tolerance used by IsColorMatch.
                    if (!ignoreColors.Contains(currentColor))
                    {
                        // These two checks drop only exact pure white and exact pure black.
                        // Near-white and near-black shades are still counted.
                        if (currentColor.Red != 255 || currentColor.Green != 255 || currentColor.Blue != 255)
                        {
                            if (currentColor.Red != 0 || currentColor.Green != 0 || currentColor.Blue != 0)
                            {
                                if (colorCount.ContainsKey(currentColor))
                                {
                                    colorCount[currentColor]++;
                                }
                                else
                                {
                                    colorCount[currentColor] = 1;
                                }
                            }
                        }
                    }
                }
            }

            // Find the dominating color
            SKColor dominatingColor = SKColors.Transparent;
            // With a strict greater-than comparison, the first colour to reach the highest count
            // is kept on ties.
            int maxCount = 0;

            foreach (var kvp in colorCount)
            {
                if (kvp.Value > maxCount)
                {
                    maxCount = kvp.Value;
                    dominatingColor = kvp.Key;
                }
            }

            return dominatingColor;
        }

        /// <summary>
        /// Counts the sample colours, drops ignored colours and pure black or white, and then
        /// merges near-identical shades so that anti-aliased pixels add to the same total. It
        /// returns the count-weighted average of the largest group, or Transparent when no sample
        /// survives. The result always has full alpha, because it is built from RGB only.
        /// </summary>
        public SKColor GetDominatingColor(SKBitmap boardBitmap, SKRectI letterRectangle)
        {
            List<Position> points = GetPositionsToAccesCellType(letterRectangle);

            List<SKColor> ignoreColors = IgnoreEdges.ColorSetToIgnore;
            Dictionary<SKColor, int> colorCount = new Dictionary<SKColor, int>();

            // Count occurrences of non-ignored colors
            foreach (var point in points)
            {
                if (point.X >= 0 && point.X < boardBitmap.Width && point.Y >= 0 && point.Y < boardBitmap.Height)
                {
                    SKColor currentColor = boardBitmap.GetPixel(point.X, point.Y);

                    // IsBlackOrWhite tests exact RGB extremes and ignores alpha, while the ignore
                    // list is compared exactly, alpha included.
                    if (!ignoreColors.Contains(currentColor) && !IsBlackOrWhite(currentColor))
                    {
                        if (colorCount.ContainsKey(currentColor))
                        {
                            colorCount[currentColor]++;
                        }
                        else
                        {
                            colorCount[currentColor] = 1;
                        }
                    }
                }
            }

            // Cluster similar colors
            var colorClusters = new List<List<(SKColor Color, int Count)>>();

            // Greedy grouping: each distinct colour joins the first existing group whose seed
            // colour lies within 20 on every channel, otherwise it seeds a new group. Which groups
            // form therefore depends on the dictionary's enumeration order.
            foreach (var kvp in colorCount)
            {
                bool addedToCluster = false;

                foreach (var cluster in colorClusters)
                {
                    // Check if the color is similar to the first color in the cluster
                    if (IsColorSimilar(kvp.Key, cluster[0].Color, threshold: 20))
                    {
                        cluster.Add((kvp.Key, kvp.Value));
                        addedToCluster = true;
                        break;
                    }
                }

                if (!addedToCluster)
                {
                    colorClusters.Add(new List<(SKColor Color, int Count)> { (kvp.Key, kvp.Value) });
                }
            }

            // Pick the most common cluster
            var dominantCluster = colorClusters.OrderByDescending(cluster => cluster.Sum(c => c.Count)).FirstOrDefault();

            if (dominantCluster == null)
            {
                return SKColors.Transparent; // No dominant color
            }

            // Calculate an average color from the cluster
            int totalCount = dominantCluster.Sum(c => c.Count);
            int totalRed = dominantCluster.Sum(c => c.Color.Red * c.Count);
            int totalGreen = dominantCluster.Sum(c => c.Color.Green * c.Count);
            int totalBlue = dominantCluster.Sum(c => c.Color.Blue * c.Count);

            return new SKColor(
                (byte)(totalRed / totalCount),
                (byte)(totalGreen / totalCount),
                (byte)(totalBlue / totalCount)
            );
        }

        /// <summary>
        /// Inclusive per-channel comparison with alpha ignored. This is the single-colour form of
        /// the test that IsColorMatch applies to a whole list.
        /// </summary>
        private bool IsColorSimilar(SKColor c1, SKColor c2, int threshold)
        {
            return Math.Abs(c1.Red - c2.Red) <= threshold &&
                   Math.Abs(c1.Green - c2.Green) <= threshold &&
                   Math.Abs(c1.Blue - c2.Blue) <= threshold;
        }

        /// <summary>
        /// Only exact (255,255,255) and (0,0,0) qualify, so (254,255,255) is treated as an ordinary
        /// colour. Alpha is not checked.
        /// </summary>
        private bool IsBlackOrWhite(SKColor color)
        {
            return (color.Red == 255 && color.Green == 255 && color.Blue == 255) ||
                   (color.Red == 0 && color.Green == 0 && color.Blue == 0);
        }
        /// <summary>
        /// Decides whether a straight horizontal or vertical segment contains at least the given
        /// share of matching pixels. The end coordinate is exclusive. Invalid arguments throw, but
        /// a segment outside the bitmap simply returns false. The scan stops as soon as the
        /// required count is reached.
        /// </summary>
        public bool LineIsColor(SKBitmap bitmap, int x0, int x1, int y0, int y1, List<SKColor> targetColors, decimal colorPercentage, int colorThreshold = 20)
        {
            // Validate bitmap
            if (bitmap == null)
            {
                throw new ArgumentNullException(nameof(bitmap));
            }

            // Validate target colors
            if (targetColors == null || targetColors.Count == 0)
            {
                throw new ArgumentException("Target colors must not be null or empty.", nameof(targetColors));
            }

            // Validate target color percentage
            if (colorPercentage < 0 || colorPercentage > 1)
            {
                throw new ArgumentOutOfRangeException(nameof(colorPercentage), "Color percentage must be between 0 and 1.");
            }

            // Determine line direction
            bool isXLine = y0 == y1; // Horizontal line
            // When both pairs are equal, the isXLine branch below takes precedence and the segment
            // is treated as horizontal.
            bool isYLine = x0 == x1; // Vertical line

            if (!isXLine && !isYLine)
            {
                throw new ArgumentException("Coordinates must define a straight horizontal or vertical line.");
            }

            // Validate coordinates for X-lines (horizontal)
            if (isXLine)
            {
                // x1 may equal the width because it is exclusive, but y0 must be a real row.
                if (x0 < 0 || x1 > bitmap.Width || y0 < 0 || y0 >= bitmap.Height)
                {
                    return false; // Line is out of bounds for a horizontal check
                }
            }
            // Validate coordinates for Y-lines (vertical)
            else if (isYLine)
            {
                if (y0 < 0 || y1 > bitmap.Height || x0 < 0 || x0 >= bitmap.Width)
                {
                    return false; // Line is out of bounds for a vertical check
                }
            }

            int matchingPixels = 0;
            // The required count is truncated. A horizontal segment from x 10 to 110 at 0.75 needs
            // 75 matching pixels.
            int requiredMatchingPixels = (int)((isXLine ? (x1 - x0) : (y1 - y0)) * colorPercentage);

            if (isXLine)
            {
                // Traverse along the X-axis
                for (int x = x0; x < x1; x++)
                {
                    SKColor pixelColor = bitmap.GetPixel(x, y0);
                    if (IsColorMatch(pixelColor, targetColors, colorThreshold))
                    {
                        matchingPixels++;

                        if (matchingPixels >= requiredMatchingPixels)
                        {
                            return true;
                        }
                    }
                }
            }
            else
            {
                // Traverse along the Y-axis
                for (int y = y0; y < y1; y++)
                {
                    SKColor pixelColor = bitmap.GetPixel(x0, y);
                    if (IsColorMatch(pixelColor, targetColors, colorThreshold))
                    {
                        matchingPixels++;

                        if (matchingPixels >= requiredMatchingPixels)
                        {
                            return true;
                        }
                    }
                }
            }

            // Reached only after the whole segment was scanned. When the truncated requirement is
            // 0, this returns true even if no pixel matched.
            return matchingPixels >= requiredMatchingPixels;
        }

        /// <summary>
        /// Scales a border thickness measured on a reference image to this bitmap and halves it.
        /// Example: width 1080, border 6 and reference width 720 give 1080 × 6 / 720 × 0.5 = 4.5.
        /// Math.Round on a decimal rounds to even, so the result is 4. A reference size of 0 makes
        /// the decimal division throw.
        /// </summary>
        public int GetHalfInnerBorderWidth(SKBitmap skBitmap, decimal inspectedBorderWidthOrHeight, int inspectedImageWidthOrHeight, bool useWidth = true)
        {
            int borderHalfWidth;
            if (useWidth)
            {
                borderHalfWidth = (int)Math.Round(skBitmap.Width * inspectedBorderWidthOrHeight / inspectedImageWidthOrHeight * 0.5M);
            }
            else
            {
                borderHalfWidth = (int)Math.Round(skBitmap.Height * inspectedBorderWidthOrHeight / inspectedImageWidthOrHeight * 0.5M);
            }
            return borderHalfWidth;
        }

        /// <summary>
        /// Finds the y where the cell area begins below the top outer border. It scans x columns
        /// from half a cell inside the left edge to half a cell inside the right edge, moving down
        /// from just below the top edge through half a cell. Cell size is width / columns in
        /// integer division. Unlike the other three edges, this one also accepts the empty-cell
        /// shadow colours. The returned value is a y coordinate, or -1.
        /// </summary>
        public int FindTopInnerEdge(SKBitmap bitmap, int leftOuterEdge, int rightOuterEdge, int topOuterEdge, int columns, int minConsecutivePixels)
        {
            int cellWidth = (rightOuterEdge - leftOuterEdge) / columns;
            int primaryStart = topOuterEdge + 1;
            int primaryEnd = topOuterEdge + cellWidth / 2;
            int secondaryStart = leftOuterEdge + cellWidth / 2;
            int secondaryEnd = rightOuterEdge - cellWidth / 2;

            var innerColors = ColorSet.BonusOrEmpty_Colors.Concat(ColorSet.EmptyCell_Shadow_Colors).ToList();

            // The x range is passed into FindInnerEdge's primary slot and the y range into its
            // secondary slot. FindInnerEdge therefore walks columns and, within each column,
            // searches along y.
            return FindInnerEdge(bitmap, secondaryStart, secondaryEnd, primaryStart, primaryEnd,
                (x, y) => bitmap.GetPixel(x, y), innerColors, minConsecutivePixels);
        }

        /// <summary>
        /// Mirror of the top search: it moves upward from just above the bottom outer edge and
        /// matches only the bonus and empty colours. The colour threshold is not passed, so
        /// FindInnerEdge's default of 10 applies.
        /// </summary>
        public int FindBottomInnerEdge(SKBitmap bitmap, int leftOuterEdge, int rightOuterEdge, int bottomOuterEdge, int columns, int minConsecutivePixels)
        {
            int cellWidth = (rightOuterEdge - leftOuterEdge) / columns; // Assuming square cells
            int primaryStart = bottomOuterEdge - 1;
            int primaryEnd = bottomOuterEdge - cellWidth / 2;

            int secondaryStart = leftOuterEdge + cellWidth / 2;
            int secondaryEnd = rightOuterEdge - cellWidth / 2;

            var innerColors = ColorSet.BonusOrEmpty_Colors;

            return FindInnerEdge(bitmap, secondaryStart, secondaryEnd, primaryStart, primaryEnd,
                (x, y) => bitmap.GetPixel(x, y), innerColors, minConsecutivePixels);
        }

        /// <summary>
        /// Finds the x where the cell area begins right of the left outer border. The parameter
        /// named columns divides the vertical span here. The (y, x) lambda swaps the arguments, so
        /// FindInnerEdge walks rows and searches rightward along x within each row. The returned
        /// value is an x coordinate, or -1.
        /// </summary>
        public int FindLeftInnerEdge(SKBitmap bitmap, int topOuterEdge, int bottomOuterEdge, int leftOuterEdge, int columns, int minConsecutivePixels, int colorThreshold = 10)
        {
            int cellWidth = (bottomOuterEdge - topOuterEdge) / columns; // Assuming square cells
            int primaryStart = leftOuterEdge + 1;
            int primaryEnd = leftOuterEdge + cellWidth / 2;

            int secondaryStart = topOuterEdge + cellWidth / 2;
            int secondaryEnd = bottomOuterEdge - cellWidth / 2;

            var innerColors = ColorSet.BonusOrEmpty_Colors;

            return FindInnerEdge(bitmap, secondaryStart, secondaryEnd, primaryStart, primaryEnd,
                (y, x) => bitmap.GetPixel(x, y), innerColors, minConsecutivePixels, colorThreshold);
        }

        /// <summary>
        /// Mirror of the left search: within each row it moves leftward from just inside the right
        /// outer edge through half a cell.
        /// </summary>
        public int FindRightInnerEdge(SKBitmap bitmap, int topOuterEdge, int bottomOuterEdge, int rightOuterEdge, int columns, int minConsecutivePixels, int colorThreshold = 10)
        {
            int cellWidth = (bottomOuterEdge - topOuterEdge) / columns; // Assuming square cells
            int primaryStart = rightOuterEdge - 1;
            int primaryEnd = rightOuterEdge - cellWidth / 2;

            int secondaryStart = topOuterEdge + cellWidth / 2;
            int secondaryEnd = bottomOuterEdge - cellWidth / 2;

            var innerColors = ColorSet.BonusOrEmpty_Colors;

            return FindInnerEdge(bitmap, secondaryStart, secondaryEnd, primaryStart, primaryEnd,
                (y, x) => bitmap.GetPixel(x, y), innerColors, minConsecutivePixels, colorThreshold);
        }

        /// <summary>
        /// For each outer line from primaryStart toward primaryEnd, it finds the first inner
        /// position that matches innerColors and compares it with the previous hit. An equal
        /// position extends the run, and a different one restarts it. Once the run exceeds
        /// minConsecutivePixels, that shared position is returned. With minConsecutivePixels 3,
        /// four hits at the same position are needed. Lines with no hit leave the run unchanged.
        /// Both end values are exclusive, and the step direction follows their sign.
        /// </summary>
        public int FindInnerEdge(SKBitmap bitmap, int primaryStart, int primaryEnd, int secondaryStart, int secondaryEnd, Func<int, int, SKColor> getPixel, List<SKColor> innerColors, int minConsecutivePixels, int colorThreshold = 10)
        {
            // Any negative bound gives -1 before scanning. Equal start and end values produce an
            // empty loop, so the result is also -1.
            if (primaryStart < 0 || primaryEnd < 0 || secondaryStart < 0 || secondaryEnd < 0)
            {
                return -1;
            }
            var consecutivePixels = new List<int>();

            for (int primary = primaryStart; primary != primaryEnd; primary += Math.Sign(primaryEnd - primaryStart))
            {
                for (int secondary = secondaryStart; secondary != secondaryEnd; secondary += Math.Sign(secondaryEnd - secondaryStart))
                {
                    SKColor color = getPixel(primary, secondary);

                    if (IsColorMatch(color, innerColors, colorThreshold))
                    {
                        // A hit counts as a repeat only when it has exactly the same inner
                        // position as the last one recorded. A difference of one pixel restarts
                        // the run.
                        if (consecutivePixels.Count == 0 || secondary == consecutivePixels.Last())
                        {
                            consecutivePixels.Add(secondary);
                        }
                        else
                        {
                            consecutivePixels.Clear();
                            consecutivePixels.Add(secondary);
                        }

                        if (consecutivePixels.Count > minConsecutivePixels)
                        {
                            return consecutivePixels.Last();
                        }

                        // Only the first matching pixel on each outer line matters, so the search
                        // moves on to the next outer line.
                        break;
                    }
                }
            }

            return -1; // Inner edge not found
        }
        /// <summary>
        /// Slices the rectangle into Rows × Columns cells keyed by SKPoint(column, row). Each edge
        /// is computed from the exact decimal cell size and rounded on its own, so adjacent cells
        /// share a boundary and rounding error never accumulates. Example: width 100 over 3 columns
        /// gives 33.33, which yields columns 0–33, 33–67 and 67–100. The offsets shrink every cell
        /// inward. A Rows or Columns value of 0 makes the decimal division throw.
        /// </summary>
        public async Task<GridCellDictionary> GetGridCellDictionary(RectanglePlus rectanglePlus, int offsetTop = 0, int offsetBottom = 0, int offsetLeft = 0, int offsetRight = 0)
        {
            GridCellDictionary gridCells = new GridCellDictionary();

            var height = rectanglePlus.Rectangle.Height;
            var width = rectanglePlus.Rectangle.Width;

            var cellSizeHeight = (decimal)height / rectanglePlus.Rows;
            var cellSizeWidth = (decimal)width / rectanglePlus.Columns;

            for (int row = 0; row < rectanglePlus.Rows; row++)
            {
                for (int col = 0; col < rectanglePlus.Columns; col++)
                {
                    var gridPosition = new SKPoint(col, row);
                    // MidpointRounding.AwayFromZero makes a boundary at x.5 always move up for
                    // positive coordinates, rather than alternating as the default round-to-even
                    // would.
                    int left = (int)Math.Round(rectanglePlus.Rectangle.Left + (col * cellSizeWidth), MidpointRounding.AwayFromZero) + offsetLeft;
                    int right = (int)Math.Round(rectanglePlus.Rectangle.Left + ((col + 1) * cellSizeWidth), MidpointRounding.AwayFromZero) - offsetRight;
                    int top = (int)Math.Round(rectanglePlus.Rectangle.Top + (row * cellSizeHeight), MidpointRounding.AwayFromZero) + offsetTop;
                    int bottom = (int)Math.Round(rectanglePlus.Rectangle.Top + ((row + 1) * cellSizeHeight), MidpointRounding.AwayFromZero) - offsetBottom;

                    var boardRectangle = new SKRectI(left, top, right, bottom);
                    gridCells.AddGridCell(gridPosition, boardRectangle);
                }
            }

            return gridCells;
        }
        /// <summary>
        /// True when any listed colour is within the threshold on all three channels, inclusive.
        /// Alpha is ignored, and an empty list always gives false.
        /// </summary>
        public bool IsColorMatch(SKColor color, List<SKColor> acceptableColors, int threshold = 20)
        {
            return acceptableColors.Any(acceptableColor =>
                Math.Abs(color.Red - acceptableColor.Red) <= threshold &&
                Math.Abs(color.Green - acceptableColor.Green) <= threshold &&
                Math.Abs(color.Blue - acceptableColor.Blue) <= threshold);
        }
        /// <summary>
        /// Looks for the gap after the next rack tile along the row yMidTile. The scan starts 10%
        /// of a tile before one tile width past the last gap and stops two tile widths past it, or
        /// at the bitmap edge. It returns the midpoint between the first non-tile pixel and the
        /// next tile pixel. Example: tileWidth 100 and xLastGap 50 give a scan from 140 to 250. A
        /// gap from 148 that ends at 156 yields 148 + 8 / 2 = 152.
        /// </summary>
        public int FindNextTileGap(SKBitmap screenshotSKBitmap, int tileWidth, int xLastGap, int yMidTile)
        {
            int offset = (int)(tileWidth * 0.1);
            int start = xLastGap + tileWidth - offset;
            int nextGap = 0;
            int nextNextNotGap = 0;

            // The end is clamped so that GetPixel never reads past the right side of the
            // screenshot.
            int end = xLastGap + (tileWidth * 2);
            if (end > screenshotSKBitmap.Width)
            {
                end = screenshotSKBitmap.Width;
            }

            for (int x = start; x < end; x++)
            {
                SKColor color = screenshotSKBitmap.GetPixel(x, yMidTile);

                if (!IsColorMatch(color, ColorSet.Tile_Colors))
                {
                    nextGap = x;

                    for (int x2 = nextGap; x2 < end; x2++)
                    {
                        color = screenshotSKBitmap.GetPixel(x2, yMidTile);

                        if (IsColorMatch(color, ColorSet.Tile_Colors))
                        {
                            nextNextNotGap = x2;
                            // Integer halving truncates, so an odd-width gap resolves to the pixel
                            // left of its exact centre.
                            return (nextGap + ((nextNextNotGap - nextGap) / 2));
                        }
                    }
                }
            }

            // Returned when no non-tile pixel is found, or when no tile pixel follows one before
            // the end of the scan.
            return -1;
        }
        /// <summary>
        /// Starts 0.9 × rackTileHeight past the previous gap, finds the first non-tile pixel on the
        /// row and returns the position one past it. Example: previousGapX 500 and height 100 start
        /// the scan at 590, and a first non-tile pixel at 672 gives 673. The result is the bitmap
        /// width when no such pixel exists.
        /// </summary>
        public int FindRackRightEdge(SKBitmap screenshotSKBitmap, int yRackTileMid, int previousGapX, int rackTileHeight)
        {
            int tileInnerWidth = (int)(Math.Round(previousGapX + (rackTileHeight * 0.9)));

            int lastTileWhitePixelXpos = 0;
            bool lastTileFoundEnd = false;

            for (int x = tileInnerWidth; x < screenshotSKBitmap.Width; x++)
            {
                SKColor color = screenshotSKBitmap.GetPixel(x, yRackTileMid);

                if (!IsColorMatch(color, ColorSet.Tile_Colors))
                {
                    lastTileWhitePixelXpos = x;

                    // A non-tile pixel in the last column does not count as a found end, so the
                    // method falls back to returning the bitmap width.
                    if ((lastTileWhitePixelXpos + 1) >= screenshotSKBitmap.Width)
                    {
                        break;
                    }

                    lastTileFoundEnd = true;

                    lastTileWhitePixelXpos++; // For some reason Wordfeud adds one pixel between placed tiles(?)
                    break;
                }
            }

            if (lastTileFoundEnd)
            {
                return lastTileWhitePixelXpos;
            }

            return screenshotSKBitmap.Width;
        }
        /// <summary>
        /// Unlike the board check, there are no bonus colours here, and an unmatched colour gives
        /// Unknown instead of Letter.
        /// </summary>
        public CellTypeEnm GetRackTileCellTypeEnm(SKBitmap screenSKBitmap, SKRectI rackTileLetterRect)
        {
            // Rack tiles go through the same edge sampling and IgnoreEdges settings as board
            // cells.
            SKColor currentPixelColor = GetPixelColorToAccessBoardCellType(screenSKBitmap, rackTileLetterRect);

            if (IsColorMatch(currentPixelColor, ColorSet.Tile_Colors))
            {
                return CellTypeEnm.Letter;
            }

            if (IsColorMatch(currentPixelColor, ColorSet.EmptyCell_Grey_Colors))
            {
                return CellTypeEnm.Empty;
            }

            // A Transparent result, meaning no sample survived filtering, reaches this point
            // unless a tile or grey colour lies near black.
            return CellTypeEnm.Unknown;
        }
        /// <summary>
        /// Returns the source instance itself when it is null, when the rectangle reaches outside
        /// the bitmap, or when the rectangle is empty. Callers can only tell that no crop happened
        /// by comparing references or sizes. A crop inside the bounds that Skia still refuses
        /// throws.
        /// </summary>
        public SKBitmap CropImage(SKBitmap source, SKRectI rectangle)
        {
            // Ensure the source bitmap is not null
            if (source == null)
            {
                return source; // Return the original bitmap if null
            }

            // Validate the rectangle bounds
            if (rectangle.Right > source.Width || rectangle.Bottom > source.Height || rectangle.Left < 0 || rectangle.Top < 0)
            {
                return source; // Return the original bitmap if the rectangle is out of bounds
            }

            // Validate the rectangle dimensions
            if (rectangle.Width <= 0 || rectangle.Height <= 0)
            {
                return source; // Return the original bitmap if the rectangle dimensions are invalid
            }

            // Create a new bitmap with the size of the rectangle
            var croppedBitmap = new SKBitmap(rectangle.Width, rectangle.Height, isOpaque: false);

            // Extract the subset
            if (!source.ExtractSubset(croppedBitmap, rectangle))
            {
                throw new InvalidOperationException("Failed to crop the bitmap. Ensure the rectangle and source bitmap are valid.");
            }

            return croppedBitmap;
        }

        /// <summary>
        /// Writes the bitmap as PNG to path/boardName_x_y_type.png. An existing file with that name
        /// is replaced because of FileMode.Create. The method either returns true or throws, for
        /// example on a null bitmap or an I/O error.
        /// </summary>
        public bool SaveSKBitmapToFile(string path, SKBitmap skBitmap, int x, int y, string boardName, string type)
        {
            string filename = $"{boardName}_{x}_{y}_{type}.png";
            if (skBitmap == null) throw new ArgumentNullException(nameof(skBitmap));
            if (string.IsNullOrWhiteSpace(filename)) throw new ArgumentException("Filename cannot be null or empty.", nameof(filename));

            string filePath = Path.Combine(path, filename);
            // The nested using blocks release the image, the encoded data and the file handle even
            // if a write fails.
            using (SKImage skImage = SKImage.FromBitmap(skBitmap))
            using (SKData data = skImage.Encode(SKEncodedImageFormat.Png, 100))
            using (var stream = File.Open(filePath, FileMode.Create))
            {
                data.SaveTo(stream);
            }
            return true;
        }

        /// <summary>
        /// Reads the stream from its current position into memory so that decoding works on
        /// seekable data. It then decodes and copies the pixels into a new bitmap with
        /// SKImageInfo's default colour and alpha types. The returned bitmap is separate from the
        /// decoded one, which is disposed on return. A stream that cannot be decoded throws
        /// InvalidOperationException.
        /// </summary>
        public async Task<SKBitmap> ConvertStreamToBitmapAsync(Stream imageStream)
        {
            var memoryStream = new MemoryStream();
            try
            {
                await imageStream.CopyToAsync(memoryStream);
                memoryStream.Seek(0, SeekOrigin.Begin);

                using var decodedBitmap = SKBitmap.Decode(memoryStream);
                if (decodedBitmap == null)
                {
                    throw new InvalidOperationException("Failed to decode the bitmap from the stream.");
                }

                var bitmap = new SKBitmap(new SKImageInfo(decodedBitmap.Width, decodedBitmap.Height));
                decodedBitmap.CopyTo(bitmap);

                return bitmap;
            }
            finally
            {
                memoryStream.Dispose();
            }
        }

        /// <summary>
        /// Edits the bitmap in place, turning pixels with R &gt; 210, G &gt; 210 and B &gt; 180
        /// opaque black. Pure white meets the test too, so a white background also turns black. For
        /// example, (220,215,190) is blackened, while (220,215,180) is kept.
        /// </summary>
        public SKBitmap PaintBrightPixelsBlack(SKBitmap originalBitmap)
        {
            for (int y = 0; y < originalBitmap.Height; y++)
            {
                for (int x = 0; x < originalBitmap.Width; x++)
                {
                    var pixelColor = originalBitmap.GetPixel(x, y);

                    // Check if the color is bright grey and has some blue
                    if (pixelColor.Red > 210 && pixelColor.Green > 210 && pixelColor.Blue > 180)
                    {
                        originalBitmap.SetPixel(x, y, new SKColor(0, 0, 0)); // Set to black
                    }
                }
            }

            return originalBitmap;
        }
        /// <summary>
        /// Edits the bitmap in place, turning pixels with R &lt; 200, G &lt; 210 and B &gt; 210
        /// opaque black. For example, (80,150,230) becomes black. Only this black painting happens
        /// in this body, and every other pixel keeps its colour.
        /// </summary>
        public SKBitmap PaintBlueScrabbleGOLetterPixelsBlackAndPointsWhite(SKBitmap originalBitmap)
        {
            for (int y = 0; y < originalBitmap.Height; y++)
            {
                for (int x = 0; x < originalBitmap.Width; x++)
                {
                    var pixelColor = originalBitmap.GetPixel(x, y);

                    if (pixelColor.Red < 200 && pixelColor.Green < 210 && pixelColor.Blue > 210)
                    {
                        originalBitmap.SetPixel(x, y, new SKColor(0, 0, 0)); // Set to black
                    }
                }
            }

            return originalBitmap;
        }

        /// <summary>
        /// The order matters: FillCornersWhite modifies the cell bitmap in place before the
        /// subclass's RemoveBlackBorders receives it, so border removal sees the bitmap with its
        /// corners already cleared.
        /// </summary>
        public async Task<SKBitmap> CleanCellFromBordersAndPoints(SKBitmap bwCellBitmap, bool useUmlauts)
        {
            FillCornersWhite(bwCellBitmap);
            return RemoveBlackBorders(bwCellBitmap, useUmlauts);
        }
        /// <summary>
        /// Whitens a square around every pixel whose colour is within 10 of a ColorSet.PointsColors
        /// entry. The half-size is width / 18. On a 54-pixel-wide bitmap that is 3, so a hit at (x,
        /// y) whitens x−3 to x+2 and y−3 to y+2. Bitmaps narrower than 18 pixels give a size of 0,
        /// and nothing is painted.
        /// </summary>
        public SKBitmap PaintPixelsNearPointsWhite(SKBitmap bitmap)
        {
            int nrOfPointPixels = bitmap.Width / 18;
            int colorThreshold = 10;

            // Go through all pixels in the SKBitmap
            for (int y = 0; y < bitmap.Height; y++)
            {
                for (int x = 0; x < bitmap.Width; x++)
                {
                    // Get the color of the current pixel
                    SKColor pixelColor = bitmap.GetPixel(x, y);

                    // Check if the pixel color is in the list of colors
                    bool isColorMatch = IsColorMatch(pixelColor, ColorSet.PointsColors, colorThreshold);

                    // Paint the surrounding area white if it's one of the specified colors
                    if (isColorMatch)
                    {
                        // Get all pixels near the color pixel
                        for (var i = y - nrOfPointPixels; i < y + nrOfPointPixels; i++)
                        {
                            for (var j = x - nrOfPointPixels; j < x + nrOfPointPixels; j++)
                            {
                                // Check if the pixel is within the bounds of the bitmap
                                if (j >= 0 && j < bitmap.Width && i >= 0 && i < bitmap.Height)
                                {
                                    // Set the pixel to white
                                    bitmap.SetPixel(j, i, SKColors.White);
                                }
                            }
                        }
                    }
                }
            }

            return bitmap;
        }

        /// <summary>
        /// Every black pixel inside a subclass-chosen area starts a flood fill. The fill spreads to
        /// all connected black pixels, even outside that area, so a border line or a letter stroke
        /// that touches the area is whitened along its whole length.
        /// </summary>
        public void FillCornersWhite(SKBitmap bwCellBitmap)
        {
            var rectanglesToFill = GetCellRectanglesToPaint(bwCellBitmap);

            foreach (var rectangle in rectanglesToFill)
            {
                FillBlackAreaWhite(bwCellBitmap, rectangle);
            }
        }
        /// <summary>
        /// SKRect edges are truncated to ints and Right and Bottom are exclusive. Pixels already
        /// whitened by an earlier fill fail the black test and start no new fill.
        /// </summary>
        private void FillBlackAreaWhite(SKBitmap bwCellBitmap, SKRect rectangle)
        {
            for (int y = (int)rectangle.Top; y < (int)rectangle.Bottom; y++)
            {
                for (int x = (int)rectangle.Left; x < (int)rectangle.Right; x++)
                {
                    if (IsBlackPixel(bwCellBitmap, x, y))
                    {
                        FloodFill(bwCellBitmap, x, y, SKColors.White);
                    }
                }
            }
        }

        /// <summary>
        /// Uses an explicit stack instead of recursion, so large black regions cannot overflow the
        /// call stack. Bounds and colour are checked when a point is popped, so points pushed twice
        /// or pushed off the edge are skipped. fillColor must not pass IsBlackPixel, or filled
        /// pixels would be pushed again without end.
        /// </summary>
        private void FloodFill(SKBitmap bitmap, int x, int y, SKColor fillColor)
        {
            var stack = new Stack<(int x, int y)>();
            stack.Push((x, y));

            while (stack.Count > 0)
            {
                var (cx, cy) = stack.Pop();

                // Four-way neighbours are pushed without any bounds check, so this check filters
                // the off-bitmap points.
                if (cx < 0 || cy < 0 || cx >= bitmap.Width || cy >= bitmap.Height)
                    continue;

                if (!IsBlackPixel(bitmap, cx, cy))
                    continue;

                bitmap.SetPixel(cx, cy, fillColor);

                stack.Push((cx + 1, cy));
                stack.Push((cx - 1, cy));
                stack.Push((cx, cy + 1));
                stack.Push((cx, cy - 1));
            }
        }

        /// <summary>
        /// Draws four white size × size squares onto the bitmap's corners through a canvas. When
        /// size exceeds half the width or height, the squares overlap.
        /// </summary>
        private void PaintCornersWhite(SKBitmap bitmap, int size)
        {
            using var canvas = new SKCanvas(bitmap);
            var paint = new SKPaint { Color = SKColors.White };

            // Top-left corner
            canvas.DrawRect(new SKRect(0, 0, size, size), paint);

            // Top-right corner
            canvas.DrawRect(new SKRect(bitmap.Width - size, 0, bitmap.Width, size), paint);

            // Bottom-left corner
            canvas.DrawRect(new SKRect(0, bitmap.Height - size, size, bitmap.Height), paint);

            // Bottom-right corner
            canvas.DrawRect(new SKRect(bitmap.Width - size, bitmap.Height - size, bitmap.Width, bitmap.Height), paint);
        }

        /// <summary>
        /// Works down rows 0 to maxY − 1, collecting black pixels row by row. When every black
        /// pixel in the current row has a white pixel directly below, all collected pixels are
        /// painted white and the collection restarts. For example, black rows 0–1 over a white row
        /// 2 are erased once row 1 is reached. Any black shape that ends within these rows is
        /// erased whole. maxY must be less than the bitmap height, because row y + 1 is read.
        /// </summary>
        public void RemoveBlackBordersTop(SKBitmap bitmap, int maxX, int maxY, bool useUmlaut)
        {
            var blackPixels = new HashSet<(int, int)>();
            var rowBlackPixels = new HashSet<(int, int)>();

            for (int y = 0; y < maxY; y++)
            {
                rowBlackPixels.Clear();

                for (int x = 0; x < maxX; x++)
                {
                    if (IsBlackPixel(bitmap, x, y))
                    {
                        rowBlackPixels.Add((x, y));
                    }
                }
                // All on an empty set is true, so a row with no black pixels clears the collection
                // without painting anything.
                var hasPixelsBelow = rowBlackPixels.All(px => IsWhitePixel(bitmap, px.Item1, y + 1));
                blackPixels.UnionWith(rowBlackPixels);

                // When IsUmlautDots accepts the collected pixels, they are kept and collection
                // carries on into the following rows instead of being erased.
                if (hasPixelsBelow && !IsUmlautDots(blackPixels, bitmap, useUmlaut))
                {

                    foreach (var px in blackPixels)
                    {
                        int x = px.Item1;
                        int yp = px.Item2;
                        bitmap.SetPixel(x, yp, SKColors.White);
                    }

                    blackPixels.Clear();
                }
            }
        }
        /// <summary>
        /// Mirror of the top pass: it works upward from maxY − 1 to minY and checks the pixel above
        /// each black pixel. minY must be at least 1, because row y − 1 is read. This pass makes no
        /// umlaut exception.
        /// </summary>
        public void RemoveBlackBordersBottom(SKBitmap bitmap, int maxX, int maxY, int minY)
        {
            var blackPixels = new HashSet<(int, int)>();
            var rowBlackPixels = new HashSet<(int, int)>();

            for (int y = maxY - 1; y >= minY; y--)
            {
                rowBlackPixels.Clear();

                for (int x = 0; x < maxX; x++)
                {
                    if (IsBlackPixel(bitmap, x, y))
                    {
                        rowBlackPixels.Add((x, y));
                    }
                }
                var hasPixelsBelow = rowBlackPixels.All(px => IsWhitePixel(bitmap, px.Item1, y - 1));
                blackPixels.UnionWith(rowBlackPixels);
                if (hasPixelsBelow)
                {

                    foreach (var px in blackPixels)
                    {
                        int x = px.Item1;
                        int yp = px.Item2;
                        bitmap.SetPixel(x, yp, SKColors.White);
                    }

                    blackPixels.Clear();
                }
            }
        }

        /// <summary>
        /// Column version of the top pass: it works rightward over columns 0 to maxX − 1 and checks
        /// the pixel to the right of each black pixel. Note the parameter order (maxY, maxX), which
        /// is the reverse of RemoveBlackBordersTop. maxX must be less than the bitmap width.
        /// </summary>
        public void RemoveBlackBordersLeft(SKBitmap bitmap, int maxY, int maxX)
        {
            var blackPixels = new HashSet<(int, int)>();
            var rowBlackPixels = new HashSet<(int, int)>();

            for (int x = 0; x < maxX; x++)
            {
                rowBlackPixels.Clear();

                for (int y = 0; y < maxY; y++)
                {
                    if (IsBlackPixel(bitmap, x, y))
                    {
                        rowBlackPixels.Add((x, y));
                    }
                }
                var hasPixelsBelow = rowBlackPixels.All(px => IsWhitePixel(bitmap, px.Item1 + 1, px.Item2));
                blackPixels.UnionWith(rowBlackPixels);

                if (hasPixelsBelow)
                {

                    foreach (var px in blackPixels)
                    {
                        int xp = px.Item1;
                        int yp = px.Item2;
                        bitmap.SetPixel(xp, yp, SKColors.White);
                    }

                    blackPixels.Clear();
                }
            }
        }
        /// <summary>
        /// Works leftward from column maxX − 1 to minX and checks the pixel to the left of each
        /// black pixel, so minX must be at least 1.
        /// </summary>
        public void RemoveBlackBordersRight(SKBitmap bitmap, int maxY, int maxX, int minX)
        {
            var blackPixels = new HashSet<(int, int)>();
            var rowBlackPixels = new HashSet<(int, int)>();

            for (int x = maxX - 1; x >= minX; x--)
            {
                rowBlackPixels.Clear();

                for (int y = 0; y < maxY; y++)
                {
                    if (IsBlackPixel(bitmap, x, y))
                    {
                        rowBlackPixels.Add((x, y));
                    }
                }
                var hasPixelsBelow = rowBlackPixels.All(px => IsWhitePixel(bitmap, px.Item1 - 1, px.Item2));
                blackPixels.UnionWith(rowBlackPixels);

                if (hasPixelsBelow)
                {

                    foreach (var px in blackPixels)
                    {
                        int xp = px.Item1;
                        int yp = px.Item2;
                        bitmap.SetPixel(xp, yp, SKColors.White);
                    }

                    blackPixels.Clear();
                }
            }
        }

        /// <summary>
        /// Treats the collected pixels as two dots when their middle row contains exactly two
        /// separate runs of black. Gaps of up to 2 pixels keep pixels in the same run. Example:
        /// middle-row x values 10, 11, 12, 20 and 21 form the runs {10–12} and {20–21}, which gives
        /// true. With useUmlaut false the result is always false, so the top pass never keeps
        /// anything.
        /// </summary>
        private bool IsUmlautDots(HashSet<(int, int)> blackPixels, SKBitmap bitmap, bool useUmlaut)
        {
            if (!useUmlaut)
            {
                return false;
            }
            if (blackPixels == null || blackPixels.Count == 0)
                return false;

            // Get the vertical range of the black pixels
            int minY = blackPixels.Min(p => p.Item2);
            int maxY = blackPixels.Max(p => p.Item2);

            // Find the middle y-coordinate
            int midY = (minY + maxY) / 2;

            // Extract black pixels at the middle y-coordinate
            var pixelsAtMidY = blackPixels
                .Where(p => p.Item2 == midY) // Only pixels at the middle y
                .OrderBy(p => p.Item1) // Sort by x-coordinate
                .ToList();

            if (pixelsAtMidY.Count == 0)
                return false;

            // Identify clusters of black pixels by their x-coordinates
            var clusters = new List<List<(int x, int y)>>();
            var currentCluster = new List<(int x, int y)>();

            foreach (var pixel in pixelsAtMidY)
            {
                if (currentCluster.Count == 0 || Math.Abs(pixel.Item1 - currentCluster.Last().x) <= 2)
                {
                    // Add to the current cluster if it's close to the last pixel
                    currentCluster.Add(pixel);
                }
                else
                {
                    // Start a new cluster if there's a significant gap
                    clusters.Add(new List<(int x, int y)>(currentCluster));
                    currentCluster.Clear();
                    currentCluster.Add(pixel);
                }
            }

            // Add the last cluster
            if (currentCluster.Count > 0)
            {
                clusters.Add(currentCluster);
            }

            // We expect exactly two clusters, indicating two pixels on the middle line.
            if (clusters.Count == 2)
            {
                var cluster = clusters[0];
                // Every pixel in a run lies on the middle row, so this checks whether that row is
                // row 0. A first run on row 0 with white directly below its first pixel is
                // rejected as a one-row band rather than dots.
                if (cluster[0].Item2 == 0)
                {
                    int x = cluster[0].Item1;
                    var hasWhitePixel = IsWhitePixel(bitmap, x, cluster[0].Item2 + 1);
                    if (hasWhitePixel)
                    {
                        return false;
                    }
                }

                return true;
            }

            return false;
        }
        /// <summary>
        /// Only exact RGB (0,0,0) with non-zero alpha counts as black, so the border and fill
        /// routines ignore near-black shades and transparent black.
        /// </summary>
        private bool IsBlackPixel(SKBitmap bitmap, int x, int y)
        {
            SKColor color = bitmap.GetPixel(x, y);
            return color.Alpha != 0 && color.Red == 0 && color.Green == 0 && color.Blue == 0;
        }
        /// <summary>
        /// Only exact opaque-or-partial white counts. A near-white pixel below a border row
        /// therefore stops that row from being treated as finished.
        /// </summary>
        private bool IsWhitePixel(SKBitmap bmp, int x, int y)
        {
            SKColor color = bmp.GetPixel(x, y);
            return color.Alpha != 0 && color.Red == 255 && color.Green == 255 && color.Blue == 255;
        }

        /// <summary>
        /// Reports a cell as blank when its middle row has no exact black pixel, or when its middle
        /// column has no visible non-white pixel. A 30 × 30 cell is judged only on row 15 and
        /// column 15. The two helpers use different tests.
        /// </summary>
        public bool IsBlank(SKBitmap preProcessedBWNotCroppedLetterBitmap)
        {
            var xMid = preProcessedBWNotCroppedLetterBitmap.Width / 2;
            var yMid = preProcessedBWNotCroppedLetterBitmap.Height / 2;

            if (!HasBlackPixelInRow(preProcessedBWNotCroppedLetterBitmap, yMid) ||
                !HasBlackPixelInColumn(preProcessedBWNotCroppedLetterBitmap, xMid))
            {
                return true;
            }
            return false;
        }

        private bool HasBlackPixelInRow(SKBitmap bitmap, int y)
        {
            for (int x = 0; x < bitmap.Width; x++)
            {
                if (IsBlackPixel(bitmap, x, y))
                    return true;
            }
            return false;
        }

        private bool HasBlackPixelInColumn(SKBitmap bitmap, int x)
        {
            for (int y = 0; y < bitmap.Height; y++)
            {
                // Transparent pixels are skipped, and any visible pixel that is not exactly white
                // counts. A byte compared with >= 255 is simply a test for 255.
                if (bitmap.GetPixel(x, y).Alpha != 0)
                {
                    if (bitmap.GetPixel(x, y).Red >= 255)
                    {
                        if (bitmap.GetPixel(x, y).Green >= 255)
                        {
                            if (bitmap.GetPixel(x, y).Blue >= 255)
                            {
                                continue;
                            }
                        }
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Finds the inclusive bounding box of all pixels whose RGB is not pure white, with alpha
        /// ignored, and copies it onto a new white-cleared bitmap of that size. Example: non-white
        /// pixels spanning x 5 to 14 give a width of 14 − 5 + 1 = 10. The source rectangle uses max
        /// + 1 because SKRect right and bottom edges are exclusive.
        /// </summary>
        public SKBitmap CropToLetter(SKBitmap bwLetterBitmap)
        {
            int minX = bwLetterBitmap.Width, minY = bwLetterBitmap.Height, maxX = 0, maxY = 0;

            // Find the bounds of the black areas
            for (int y = 0; y < bwLetterBitmap.Height; y++)
            {
                for (int x = 0; x < bwLetterBitmap.Width; x++)
                {
                    var pixel = bwLetterBitmap.GetPixel(x, y);

                    if (pixel.Red != 255 || pixel.Green != 255 || pixel.Blue != 255) // Not white
                    {
                        if (x < minX) minX = x;
                        if (y < minY) minY = y;
                        if (x > maxX) maxX = x;
                        if (y > maxY) maxY = y;
                    }
                }
            }

            // Calculate the cropping rectangle
            int width = maxX - minX + 1;
            int height = maxY - minY + 1;

            // Create a new bitmap for the cropped image
            var croppedBitmap = new SKBitmap(width, height);

            using (var canvas = new SKCanvas(croppedBitmap))
            {
                canvas.Clear(SKColors.White); // Start with a white background

                // Draw the cropped portion of the original bitmap
                canvas.DrawBitmap(
                    bwLetterBitmap,
                    new SKRect(minX, minY, maxX + 1, maxY + 1),
                    new SKRect(0, 0, width, height));
            }

            return croppedBitmap;
        }

        /// <summary>
        /// A marker size of 1 gives the rectangle (x−1, y−1, x+1, y+1), drawn as a 1-pixel outline
        /// around the point on the given bitmap itself.
        /// </summary>
        public async Task<SKBitmap> DrawPosition(Position position, SKBitmap sKBitmap, SKColor skColor)
        {
            var markerSize = 1;
            var markedTileRect = new SKRectI(position.X - markerSize, position.Y - markerSize, position.X + markerSize, position.Y + markerSize);
            return await DrawRectangleAsync(markedTileRect, sKBitmap, skColor);
        }

        /// <summary>
        /// Draws a 1-pixel outline on the given bitmap from a thread-pool thread and returns the
        /// same instance. The bitmap should not be used elsewhere until the task completes.
        /// </summary>
        public async Task<SKBitmap> DrawRectangleAsync(SKRectI rectangle, SKBitmap sKBitmap, SKColor skColor)
        {
            return await Task.Run(() =>
            {

                using (var canvas = new SKCanvas(sKBitmap))
                {
                    using (var paint = new SKPaint()
                    {
                        Style = SKPaintStyle.Stroke,
                        Color = skColor,
                        StrokeWidth = 1
                    })
                    {
                        canvas.DrawRect(rectangle, paint);
                    }
                }

                return sKBitmap;
            });
        }

        /// <summary>
        /// Both endpoints must lie inside the bitmap. If either one is outside, nothing is drawn at
        /// all (no partial line) and the bitmap comes back unchanged.
        /// </summary>
        public async Task<SKBitmap> DrawLineAsync(SKBitmap sKBitmap, int x0, int y0, int x1, int y1, SKColor skColor)
        {
            if (x0 < 0 || x0 >= sKBitmap.Width || y0 < 0 || y0 >= sKBitmap.Height ||
                x1 < 0 || x1 >= sKBitmap.Width || y1 < 0 || y1 >= sKBitmap.Height)
            {
                return sKBitmap;
            }
            return await Task.Run(() =>
            {
                using (var canvas = new SKCanvas(sKBitmap))
                {
                    using (var paint = new SKPaint()
                    {
                        Style = SKPaintStyle.Stroke,
                        Color = skColor,
                        StrokeWidth = 1
                    })
                    {
                        canvas.DrawLine(x0, y0, x1, y1, paint);
                    }
                }

                return sKBitmap;
            });
        }

        /// <summary>
        /// Builds a new bitmap of the same size. Pixels whose R + G + B is below 125 become
        /// ColorSet.GridBlackColorLine_Color and all others become white. The source bitmap is left
        /// unchanged.
        /// </summary>
        public SKBitmap ConvertToOnlyShowGridColor(SKBitmap originalBitmap)
        {
            // Create a new SKBitmap for the transformed image
            var transformedBitmap = new SKBitmap(originalBitmap.Width, originalBitmap.Height, false);

            // Iterate through each pixel in the original bitmap
            for (int y = 0; y < originalBitmap.Height; y++)
            {
                for (int x = 0; x < originalBitmap.Width; x++)
                {
                    // Get the original color of the pixel
                    var originalColor = originalBitmap.GetPixel(x, y);

                    // Determine the new color based on the grid detection logic
                    SKColor newColor;
                    if (IsGridColor(originalColor))
                    {
                        newColor = ColorSet.GridBlackColorLine_Color; // Black for grid lines
                    }
                    else
                    {
                        newColor = new SKColor(255, 255, 255); // White for non-grid areas (letters, background)
                    }

                    // Set the new color in the transformed bitmap
                    transformedBitmap.SetPixel(x, y, newColor);
                }
            }

            return transformedBitmap;
        }
        private bool IsGridColor(SKColor originalColor)
        {
            var originalRed = originalColor.Red;
            var originalGreen = originalColor.Green;
            var originalBlue = originalColor.Blue;

            // The byte channels are promoted to int when added, so the total ranges from 0 to 765
            // without wrapping. Example: (40,40,40) sums to 120 and counts as grid, while
            // (50,40,40) sums to 130 and does not.
            var originalRGBTotalValue = originalRed + originalGreen + originalBlue;

            if (originalRGBTotalValue < 125)
            {
                return true;
            }

            return false;
        }
    }
}
