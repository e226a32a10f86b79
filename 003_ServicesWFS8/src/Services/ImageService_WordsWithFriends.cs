/*
 * Locates a 15x15 or 11x11 game board and the tile rack in a screenshot, and prepares single cells
 * for letter recognition through overrides of ImageServiceBase. GetBoardRectangleAsync finds the
 * outer board edges by colour-set matches and picks the grid size from the band below the board.
 * It then narrows each side to the inner grid lines, and falls back to offsets scaled by image
 * width when a line is not found. The letter rectangle, the point used to read a cell's type and
 * the rectangles painted around a letter all come from a cell rectangle by fixed ratios. Rack
 * cells are searched below the board's lowest row, and cell bitmaps are thresholded to black and
 * white before border cleanup.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Models.Interfaces;
using Models.Models;
using ServicesWFS8.StaticData;
using SkiaSharp;

namespace ServicesWFS8.Services
{
    public class ImageService_WordsWithFriends :
        ImageServiceBase
    {
        /// <summary>
        /// Hands the base this game's colour set and an IgnoreEdges setting that marks only the top
        /// edge, with positionsOnEdge 5, and uses the letter colours of a second instance of the
        /// same colour set.
        /// </summary>
        public ImageService_WordsWithFriends() :
            base(new ColorSetWordsWithFriends(), new IgnoreEdges(top: true, bottom: false, left: false, right: false, positionsOnEdge: 5, colorSetToIgnore: new ColorSetWordsWithFriends().LetterColors))
        {
        }


        public override int GetCornerPaintSize(SKBitmap bwCellBitmap)
        {
            // The result truncates toward zero: a 90-pixel-wide cell gives 90 / 4.5 = 20, and a
            // 50-pixel one gives 11.
            return (int)(bwCellBitmap.Width / 4.5);
        }

        /// <summary>
        /// Splits the cell into four non-overlapping bands around the letter. The top and bottom
        /// bands span the full cell width, and the side strips only span the letter's height.
        /// Example: cell (0,0,100,100) with letter (10,22,90,92) gives top (0,0,100,22), left
        /// (0,22,10,92), right (90,22,100,92) and bottom (0,92,100,100).
        /// </summary>
        public override List<SKRectI> GetCellRectanglesToPaint(SKRectI cellRectangle, SKRectI letterRectangle)
        {
            SKRectI rectTop = new SKRectI(
                left: cellRectangle.Left,
                top: cellRectangle.Top,
                right: cellRectangle.Right,
                bottom: letterRectangle.Top
            );
            SKRectI rectLeft = new SKRectI(
                left: cellRectangle.Left,
                top: letterRectangle.Top,
                right: letterRectangle.Left,
                bottom: letterRectangle.Bottom
            );
            SKRectI rectRight = new SKRectI(
                left: letterRectangle.Right,
                top: letterRectangle.Top,
                right: cellRectangle.Right,
                bottom: letterRectangle.Bottom
            );
            SKRectI rectBottom = new SKRectI(
                left: cellRectangle.Left,
                top: letterRectangle.Bottom,
                right: cellRectangle.Right,
                bottom: cellRectangle.Bottom
            );
            return new List<SKRectI> { rectTop, rectLeft, rectRight, rectBottom };
        }

        public override async Task<RectanglePlus?> GetBoardRectangleAsync(SKBitmap sKBitmap)
        {
            Int32 boardTop = 0;
            Int32 boardLeft = 0;
            Int32 boardRight = 0;
            Int32 boardBottom = 0;
            // Each later search depends on this row. Left and right are read on the row half a
            // width below it, and the bottom estimate is this row plus the image width.
            int outerEdgeVerticalYTop = FindTopOuterEdge(sKBitmap);
            int outerEdgeHorizontalLeft = FindLeftOuterEdge(sKBitmap, outerEdgeVerticalYTop);
            int outerEdgeHorizontalRight = FindRightOuterEdge(sKBitmap, outerEdgeVerticalYTop);
            // Assumes a square board as wide as the image. With top 400 and width 1080 the
            // estimate is 1480, which FindBottomOuterEdge clamps to the image and then refines.
            int outerEdgeVerticalYBottom = outerEdgeVerticalYTop + sKBitmap.Width;
            int outerEdgeVerticalYBottomTmp = FindBottomOuterEdge(sKBitmap, outerEdgeVerticalYBottom);
            int rows = 15;
            int cols = 15;
            // Board size must be known before the inner-edge searches, because the column and row
            // counts and the half border width depend on it.
            bool is11x11Board = Is11x11Board(sKBitmap, outerEdgeVerticalYTop, outerEdgeVerticalYBottomTmp, outerEdgeHorizontalRight, outerEdgeHorizontalLeft);
            if (is11x11Board) { cols = 11; rows = 11; }
            int halfInnerBorderWidth = 0;
            if (is11x11Board)
            {
                // The two sizes pass different numeric pairs to the base helper. The 15x15 pair
                // shares the 1080 denominator with the fallback offsets below.
                halfInnerBorderWidth = GetHalfInnerBorderWidth(sKBitmap, 10, 1240, useWidth: true);
            }
            else
            {
                halfInnerBorderWidth = GetHalfInnerBorderWidth(sKBitmap, 7, 1080, useWidth: true);
            }

            int minConsecutivePixels = 10;
            int innerEdgeVerticalYTop = FindTopInnerEdge(sKBitmap, 
                outerEdgeHorizontalLeft, 
                outerEdgeHorizontalRight, 
                outerEdgeVerticalYTop,
                cols, 
                minConsecutivePixels);
            // A result of -1 means no inner top line was found. The top then moves down from the
            // outer edge by 7/1080 of the width, which is 7 pixels at width 1080 and 9 at width
            // 1440 after integer division.
            if (innerEdgeVerticalYTop == -1)
            {
                int offsetTmmp = sKBitmap.Width * 7 / 1080;
                boardTop = outerEdgeVerticalYTop + offsetTmmp;
            }
            else
            {
                boardTop = innerEdgeVerticalYTop - halfInnerBorderWidth - 1;
            }
            int innerEdgeVerticalYBottom = FindBottomInnerEdge(sKBitmap, 
                outerEdgeHorizontalLeft, 
                outerEdgeHorizontalRight, 
                outerEdgeVerticalYBottomTmp,
                cols, 
                minConsecutivePixels);
            if (innerEdgeVerticalYBottom == -1)
            {
                // The offset is negative and is subtracted, so the fallback moves the bottom down.
                // At width 1080 this gives -11, so the bottom becomes outer bottom + 11. At width
                // 1440, -15840 / 1080 truncates to -14.
                int offsetTmmp = sKBitmap.Width * -11 / 1080;
                boardBottom = outerEdgeVerticalYBottomTmp - offsetTmmp;
            }
            else
            {
                boardBottom = innerEdgeVerticalYBottom + halfInnerBorderWidth;
            }
            int colorThreshold = 10;
            // Left and right searches are bounded by boardTop and boardBottom, so they must run
            // after both of those are set.
            int innerEdgeLeft = FindLeftInnerEdge(sKBitmap, boardTop, boardBottom, outerEdgeHorizontalLeft, rows, minConsecutivePixels, colorThreshold);
            if (innerEdgeLeft == -1)
            {
                int offsetTmp = sKBitmap.Width * 10 / 1080;
                boardLeft = outerEdgeHorizontalLeft + offsetTmp;
            }
            else
            {
                boardLeft = innerEdgeLeft - halfInnerBorderWidth;
            }
            int innerEdgeRight = FindRightInnerEdge(sKBitmap, boardTop, boardBottom, outerEdgeHorizontalRight, rows, minConsecutivePixels, colorThreshold);
            if (innerEdgeRight == -1)
            {
                // Same sign pattern as the bottom: at width 1080 the offset is -9, so the fallback
                // right edge lies 9 pixels outside the outer edge.
                int offsetTmp = sKBitmap.Width * -9 / 1080;
                boardRight = outerEdgeHorizontalRight - offsetTmp;
            }
            else
            {
                boardRight = innerEdgeRight + halfInnerBorderWidth;
            }
            return new RectanglePlus(
                rectangle: new SKRectI(
                    left: boardLeft,
                    top: boardTop,
                    right: boardRight,
                    bottom: boardBottom
                ),
                rows: rows,
                columns: cols
            );
        }



        /// <summary>
        /// Runs three forward horizontal scans inset 10 pixels from each side. Each scan starts at
        /// the row the previous one returned, so the searches move down the image in sequence. The
        /// first two use the outside colours at a 0.95 ratio and tolerance 20. The last looks for
        /// the cell border colours at 0.75 with a tighter tolerance of 10.
        /// </summary>
        private int FindTopOuterEdge(SKBitmap bitmap)
        {
            bool isColor = true;
            bool forwards = true;
            int xLeftOffsetParam = 10;
            int verticalYTop = 0;
            int verticalYBottom = bitmap.Height;
            decimal filledmatchRatiobgParam = 0.95m;
            int matchToleranceBg = 20;
            int newoutterYTop = GetLinePosition(
                isColor,
                ColorSet.OutsideBoardColors,
                Models.Models.Direction.Horizontal,
                forwards,
                bitmap,
                xMin: xLeftOffsetParam,
                xMax: bitmap.Width - xLeftOffsetParam,
                yMin: verticalYTop,
                yMax: verticalYBottom,
                colorPercentage: filledmatchRatiobgParam,
                colorThreshold: matchToleranceBg
                );

            newoutterYTop += 2; //2 pixels for board color is 100 % filling
                                // while the borderlines are less than 100 % filling
                                // because in detection below we need hte border line mid
            newoutterYTop = GetLinePosition(
                isColor,
                ColorSet.OutsideBoardColors,
                Models.Models.Direction.Horizontal,
                forwards,
                bitmap,
                xMin: xLeftOffsetParam,
                xMax: bitmap.Width - xLeftOffsetParam,
                yMin: newoutterYTop,
                yMax: verticalYBottom,
                colorPercentage: filledmatchRatiobgParam,
                colorThreshold: matchToleranceBg
            );
            decimal filledmatchRatioBorderParam = 0.75m;
            int matchToleranceGrid = 10;
            newoutterYTop = GetLinePosition(
               isColor,
               ColorSet.CellBorderColors,
               Models.Models.Direction.Horizontal,
               forwards,
               bitmap,
               xMin: xLeftOffsetParam,
               xMax: bitmap.Width - xLeftOffsetParam,
               yMin: newoutterYTop,
               yMax: verticalYBottom,
               colorPercentage: filledmatchRatioBorderParam,
               colorThreshold: matchToleranceGrid
           );

            return newoutterYTop;
        }

        private Int32 FindLeftOuterEdge(SKBitmap bitmap, int yTop)
        {
            // Samples the row half a width below the top edge, the vertical middle of a square
            // board: top 400 and width 1080 give row 940.
            int yLeftBorderMid = yTop + bitmap.Width / 2;
            if (yLeftBorderMid > bitmap.Height - 1)
            {
                // Returns 1, not -1, both when the sample row is off the image and when no pixel
                // matches. Callers use the value directly as a column.
                return 1;
            }

            for (int x = 0; x < bitmap.Width; x++)
            {
                SKColor color = bitmap.GetPixel(x, yLeftBorderMid);
                bool isMatch = IsColorMatch(color, ColorSet.CellBorderColors, 20);
                if (isMatch)
                {
                    return x;
                }
            }
            return 1;
        }

        /// <summary>
        /// Mirrors FindLeftOuterEdge on the same middle row, scanning from the last column
        /// leftward. It has the same fallback value of 1.
        /// </summary>
        private Int32 FindRightOuterEdge(SKBitmap bitmap, int yTop)
        {
            int yRightBorderMid = yTop + bitmap.Width / 2;
            if (yRightBorderMid > bitmap.Height - 1)
            {
                return 1;
            }
            for (int x = bitmap.Width - 1; x >= 0; x--)
            {
                SKColor color = bitmap.GetPixel(x, yRightBorderMid);
                bool isMatch = IsColorMatch(color, ColorSet.CellBorderColors, 20);
                if (isMatch)
                {
                    return x;
                }
            }
            return 1;
        }

        private int FindBottomOuterEdge(SKBitmap bitmap, int yStart)
        {
            // Clamps the start to the last row, because the top + width estimate can lie below the
            // image.
            if (yStart > bitmap.Height - 1)
            {
                yStart = bitmap.Height - 1;
            }
            int middleY = bitmap.Height / 2;
            int xLeftOffsetlocal = 10;
            bool isColor = true;
            // Scans backwards, from yStart up toward the middle row, with a low 0.07 ratio for
            // both colour sets. The second scan uses the first scan's result as its lower bound.
            bool forwards = false;
            decimal filledmatchRatiobgParam = 0.07m;
            int matchToleranceBg = 20;
            yStart = GetLinePosition(
                isColor,
                ColorSet.OutsideBoardColors,
                Models.Models.Direction.Horizontal,
                forwards,
                bitmap,
                xMin: xLeftOffsetlocal,
                xMax: bitmap.Width - xLeftOffsetlocal,
                yMin: middleY,
                yMax: yStart,
                colorPercentage: filledmatchRatiobgParam,
                colorThreshold: matchToleranceBg
                );
            decimal filledmatchRatioBorderParam = 0.07m;
            int matchToleranceGrid = 20;
            yStart = GetLinePosition(
                isColor,
               ColorSet.CellBorderColors,
               Models.Models.Direction.Horizontal,
               forwards,
               bitmap,
               xMin: xLeftOffsetlocal,
               xMax: bitmap.Width - xLeftOffsetlocal,
               yMin: middleY,
               yMax: yStart,
               colorPercentage: filledmatchRatioBorderParam,
               colorThreshold: matchToleranceGrid
               );
            return yStart;
        }

        private bool Is11x11Board(SKBitmap bitmap, int topOuterEdge, int bottomOuterEdge, int rightOuterEdge, int leftOuterEdge)
        {
            // Starts 4 rows under the detected bottom edge. This is the only scan here with
            // isColor false, and it is limited to the board's horizontal span.
            int yTop = bottomOuterEdge + 4;
            double minBottomOuterBorderSize = ((rightOuterEdge - leftOuterEdge) * 0.03);
            bool isColor = false;
            bool forwards = true;
            decimal filledmatchRatiobgParam = 0.07m;
            int matchToleranceBg = 20;
            var newBottomEdge = GetLinePosition(
                isColor,
                ColorSet.OutsideBoardColors,
                Models.Models.Direction.Horizontal,
                forwards,
                bitmap,
                xMin: leftOuterEdge,
                xMax: rightOuterEdge,
                yMin: yTop,
                yMax: bitmap.Height,
                colorPercentage: filledmatchRatiobgParam,
                colorThreshold: matchToleranceBg
            );
            // A band taller than 3% of the board width means the 11x11 layout. With edges 20 and
            // 1060 the threshold is 31.2, so a gap of 40 rows returns true and a gap of 30 returns
            // false.
            return newBottomEdge - bottomOuterEdge > minBottomOuterBorderSize;
        }

        /// <summary>
        /// Uses 80% of the width starting 10% in, which leaves 10% on each side. Vertically it uses
        /// 70% of the height starting 22% down, which leaves 8% below. Example: a 60x60 cell at
        /// (100,200) gives left 106, top round(213.2) = 213, right 154 and bottom 255.
        /// </summary>
        public override SKRectI GetBoardLetterRectangle(SKRectI cellRectangle)
        {
            decimal ratioWidth = 0.8m;
            decimal ratioHeight = 0.7m;
            decimal leftOffsetRatio = 0.1m;
            decimal topUpOffsetRatio = 0.22m;
            int letterWidth = (int)Math.Round(cellRectangle.Width * ratioWidth, MidpointRounding.AwayFromZero);
            int letterHeight = (int)Math.Round(cellRectangle.Height * ratioHeight, MidpointRounding.AwayFromZero);
            int letterRectTop = (int)Math.Round(cellRectangle.Top + topUpOffsetRatio * cellRectangle.Height, MidpointRounding.AwayFromZero);
            int letterRectLeft = (int)Math.Round(cellRectangle.Left + leftOffsetRatio * cellRectangle.Width, MidpointRounding.AwayFromZero);
            SKRectI rect = new SKRectI();
            rect.Top = letterRectTop;
            rect.Left = letterRectLeft;
            rect.Right = letterRectLeft + letterWidth;
            rect.Bottom = letterRectTop + letterHeight;
            return rect;
        }

        public override Models.Models.Position GetPositionToAccesCellType(SKRectI letterRectangle)
        {
            // Picks the horizontal middle of the letter rectangle and a point one tenth of the
            // letter height above its top, inside the cell's top band. For letter
            // (106,213,154,255): x = 106 + 24 = 130 and y = 213 - 4 = 209.
            int letterRectangleXMid = letterRectangle.Width / 2;
            int x = letterRectangle.Left + letterRectangleXMid;
            int offsetY = letterRectangle.Height /10;
            int y = letterRectangle.Top - offsetY;
            return new Position(x: x, y: y);
        }


        public override async Task<GridCellDictionary> GetRackGridCellDictionary(
            SKBitmap screenshotSKBitmap,
            GridCellDictionary boardCellDictionary)
        {
            GridCellDictionary rackCellDictionary = new GridCellDictionary();
            int rackTileCount = 7;
            int rackYoffset = 20;
            // The search begins 20 rows below the board's lowest cell. If no row qualifies,
            // rackTopY stays 0.
            int searchYStart = boardCellDictionary.BottomY() + rackYoffset;
            int rackTopY = 0;
            int searchXStart = 0;
            int searchXmid = screenshotSKBitmap.Width / 2;
            int minWhiteTileContinuousPixels = 50;
            for (int y = searchYStart; y < screenshotSKBitmap.Height; y++)
            {
                int whiteTilePixels = 0;
                // Only the left half of each row is examined. Matches are counted anywhere in that
                // half, not as an unbroken run.
                for (int x = searchXStart; x < searchXmid; x++)
                {
                    SKColor pixelColor = screenshotSKBitmap.GetPixel(x, y);

                    if (IsColorMatch(pixelColor, ColorSet.Tile_Colors, 20))
                    {
                        whiteTilePixels++;
                    }
                    if (whiteTilePixels > minWhiteTileContinuousPixels)
                    {
                        rackTopY = y;
                        // Guards against moving the top above row 0. Otherwise the top is set 2
                        // rows above the first qualifying row.
                        if (rackTopY <= 0)
                        {
                            break;
                        }
                        rackTopY = rackTopY - 2;
                        break;
                    }
                }
                // Repeats the threshold test because the inner break only leaves the x loop.
                if (whiteTilePixels > minWhiteTileContinuousPixels)
                {
                    break;
                }
            }
            int rackBottomY = 0;
            // Starts 5 rows below the top. The rack bottom is the first row with no tile-coloured
            // pixel across the full width, plus 1. If no such row exists, rackBottomY stays 0.
            for (int y = rackTopY + 5; y < screenshotSKBitmap.Height; y++)
            {
                int whitePixelCount = 0;

                for (int x = searchXStart; x < screenshotSKBitmap.Width; x++)
                {
                    SKColor pixelColor = screenshotSKBitmap.GetPixel(x, y);

                    if (IsColorMatch(pixelColor, ColorSet.Tile_Colors, 20))
                    {
                        whitePixelCount++;
                    }
                }

                if (whitePixelCount == 0)
                {
                    rackBottomY = y;
                    if (rackBottomY >= screenshotSKBitmap.Height)
                    {
                        break;
                    }
                    rackBottomY = rackBottomY + 1;
                    break;
                }
            }
            int rackHeight = rackBottomY - rackTopY;
            int rackYMid = rackTopY + rackHeight / 2;
            int rackLeftEdge = 0;
            // Takes the first tile-coloured pixel on the rack's middle row, then steps one column
            // left when it can.
            for (int x = searchXStart; x < screenshotSKBitmap.Width; x++)
            {
                SKColor pixelColor = screenshotSKBitmap.GetPixel(x, rackYMid);

                if (IsColorMatch(pixelColor, ColorSet.Tile_Colors, 20))
                {
                    rackLeftEdge = x;
                    if (rackLeftEdge <= 0)
                    {
                        break;
                    }
                    rackLeftEdge = rackLeftEdge - 1;
                    break;
                }
            }

            int rackLeftX = rackLeftEdge;
            // Adds at most seven cells, keyed (col, 0). Each gap found becomes the next cell's
            // left edge. When no further gap is found (-1), the right edge comes from
            // FindRackRightEdge, that cell is added and the loop stops, so fewer than seven cells
            // may be returned.
            for (int col = 0; col < rackTileCount; col++)
            {
                int rackBorderNext = FindNextTileGap(screenshotSKBitmap, rackHeight, rackLeftX, rackYMid);
                var point = new SKPoint(col, 0);
                if (rackBorderNext == -1)
                {
                    rackBorderNext = FindRackRightEdge(screenshotSKBitmap, rackYMid, rackLeftX, rackHeight);
                    var overStepRect = new SKRectI(
                        left: rackLeftX,
                        top: rackTopY,
                        right: rackBorderNext,
                        bottom: rackBottomY
                    );
                    rackCellDictionary.AddGridCell(skPointKey: point, skRectI: overStepRect);
                    break;
                }
                else
                {
                    var rect = new SKRectI(
                        left: rackLeftX,
                        top: rackTopY,
                        right: rackBorderNext,
                        bottom: rackBottomY
                    );
                    rackCellDictionary.AddGridCell(skPointKey: point, skRectI: rect);
                    rackLeftX = rackBorderNext;
                }
            }


            return rackCellDictionary;
        }


        public override async Task<SKBitmap> PreProcessCellForOCRNoCrop(SKBitmap cellBitmap, bool useUmlauts)
        {
            // The steps run in this order: PaintBrightPixelsBlack on the colour cell, then
            // thresholding into a new bitmap, then border and point cleanup, whose result is
            // returned.
            PaintBrightPixelsBlack(cellBitmap);
            SKBitmap bwCellBitmap = ConvertToBlackAndWhite(cellBitmap);
            SKBitmap croppedBitmap = await CleanCellFromBordersAndPoints(bwCellBitmap, useUmlauts);

            return croppedBitmap;
        }

        public override SKBitmap ConvertToBlackAndWhite(SKBitmap originalBitmap)
        {


            // Writes into a new bitmap of the same size, so the input pixels are left as they are.
            SKBitmap bwBitmap = new SKBitmap(originalBitmap.Width, originalBitmap.Height, isOpaque: false);

            int colorToleranceBw = 90;
            for (int y = 0; y < originalBitmap.Height; y++)
            {
                for (int x = 0; x < originalBitmap.Width; x++)
                {
                    SKColor color = originalBitmap.GetPixel(x, y);
                    // Uses weighted luminance with alpha ignored. Pixels above 90 turn white and
                    // the rest black. Example: (200,50,50) gives 60 + 29.5 + 5.5 = 95, so white.
                    // (100,60,60) gives about 72, so black.
                    byte gray = (byte)(0.3 * color.Red + 0.59 * color.Green + 0.11 * color.Blue);
                    byte bwValue = gray > colorToleranceBw ? (byte)255 : (byte)0; // Default threshold for black and white
                    bwBitmap.SetPixel(x, y, new SKColor(bwValue, bwValue, bwValue));
                }
            }
            return bwBitmap;
        }


        public override SKBitmap RemoveBlackBorders(SKBitmap bitmap, bool useUmlauts)
        {
            int width = bitmap.Width;
            int height = bitmap.Height;

            // The limits are fractions of the cell, truncated. For a 50x60 bitmap they are top 18,
            // left 15, right 30 and bottom 42.
            int yOffsetTop = (int)(height * 0.3);
            int xOffsetLeft = (int)(width * 0.3);
            int xOffsetRight = (int)(width * 0.6);
            int yOffsetBottom = (int)(height * 0.7);


            // Clears left, top, right and bottom in that order, then runs the top pass again after
            // the other sides. It returns the same bitmap instance it received, not a copy.
            RemoveBlackBordersLeft(bitmap, height, xOffsetLeft);
            RemoveBlackBordersTop(bitmap, width, yOffsetTop, useUmlauts);
            RemoveBlackBordersRight(bitmap, height, width, xOffsetRight);
            RemoveBlackBordersBottom(bitmap, width, height, yOffsetBottom);
            RemoveBlackBordersTop(bitmap, width, yOffsetTop, useUmlauts);
            return bitmap;
        }



    }


}
