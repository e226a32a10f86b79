/*
 * Adapts the shared image pipeline of ImageServiceBase to Wordfeud screenshots through its color
 * set, edge-ignore settings and geometry overrides. GetBoardRectangleAsync chains its helpers:
 * GetTopBandBottomY gives the row that bounds every vertical search band, left feeds right, both
 * feed top, and the bottom is placed about one board width below the top. Cells are split into a
 * letter rectangle, the strips around it and a sample point just right of the letter. The rack is
 * found by scanning rows below the board cells for tile-colored pixels. Cell preprocessing paints
 * near points white, thresholds at 128 and strips borders.
 */
using Models.Models;
using ServicesWFS8.StaticData;
using SkiaSharp;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ServicesWFS8.Services
{
    public class ImageService_Wordfeud : ImageServiceBase
    {
        /// <summary>
        /// Same base setup as the Scrabble GO service but with ColorSetWordfeud: only the left edge
        /// is ignored, 5 positions deep, using that set's letter colors.
        /// </summary>
        public ImageService_Wordfeud() : base(
            new ColorSetWordfeud(),
            new IgnoreEdges(
                left: true,
                top: false,
                right: false,
                bottom: false,
                positionsOnEdge: 5,
                colorSetToIgnore: new ColorSetWordfeud().LetterColors
                ))
        {

        }
        /// <summary>
        /// Cell width divided by 4.7 and truncated: 47 px gives 10, 60 px gives 12.
        /// </summary>
        public override int GetCornerPaintSize(SKBitmap bwCellBitmap)
        {
            return (int)(bwCellBitmap.Width / 4.7);
        }

        /// <summary>
        /// Strips A and B lie right and left of the letter over the full cell height, D lies above
        /// it, and C lies below only its left half, so the area below the letter's right half stays
        /// unpainted. For cell (0,0,100,100) and letter (10,3,73,93), middle is 41 and the strips
        /// are (73,0,100,100), (0,0,10,100), (10,93,41,100) and (10,0,73,3).
        /// </summary>
        public override List<SKRectI> GetCellRectanglesToPaint(SKRectI cellRectangle, SKRectI letterRectangle)
        {
            // Calculate the rectangles based on the provided parameters
            var rect_A = new SKRectI
            {
                Left = letterRectangle.Right,
                Top = cellRectangle.Top,
                Right = cellRectangle.Right,
                Bottom = cellRectangle.Bottom,
            };

            var rect_B = new SKRectI
            {
                Left = cellRectangle.Left,
                Top = cellRectangle.Top,
                Right = letterRectangle.Left,
                Bottom = cellRectangle.Bottom,
            };
            var middle = letterRectangle.Left + ((letterRectangle.Right - letterRectangle.Left) / 2);

            var rect_C = new SKRectI
            {
                Left = letterRectangle.Left,
                Top = letterRectangle.Bottom,
                Right = middle,
                Bottom = cellRectangle.Bottom,
            };



            var rect_D = new SKRectI
            {
                Left = letterRectangle.Left,
                Top = cellRectangle.Top,
                Right = letterRectangle.Right,
                Bottom = letterRectangle.Top,
            };
            return
                [
                    rect_A,
                    rect_B,
                    rect_C,
                    rect_D,
                ];
        }

        /// <summary>
        /// Each helper depends on earlier results: topBandBottomY sets the vertical search band,
        /// left bounds the right search, left and right bound the top search, and the bottom is
        /// placed from top plus width. The half border width comes from GetHalfInnerBorderWidth
        /// with 3.0, 1600 and false, and the board is always treated as 15 by 15.
        /// </summary>
        public override async Task<RectanglePlus> GetBoardRectangleAsync(SKBitmap screenshotBitmap)
        {
            var bottomTopBandY = GetTopBandBottomY(screenshotBitmap);
            var halfBorderWidth = GetHalfInnerBorderWidth(screenshotBitmap, 3.0m, 1600, false);

            var boardLeft = GetBoardLeft(screenshotBitmap, bottomTopBandY, halfBorderWidth);

            var boardRight = GetBoardRight(screenshotBitmap, bottomTopBandY, boardLeft, halfBorderWidth);

            var boardTop = GetBoardTop(screenshotBitmap, bottomTopBandY, boardLeft, boardRight, halfBorderWidth);

            var boardBottom = GetBoardBottom(screenshotBitmap, boardTop, boardLeft, boardRight);

            var rows = 15;
            var columns = 15;

            var boardRectangle = new SKRectI(boardLeft, boardTop, boardRight, boardBottom);
            return new RectanglePlus(boardRectangle, columns, rows);
        }


        /// <summary>
        /// Picks a sample column from GetRightXWhereColorsStart, walks down it from row 50 to 40%
        /// of the height, and returns the first row matching an outside-board color within
        /// tolerance 10, or -1.
        /// </summary>
        public int GetTopBandBottomY(SKBitmap bitmap)
        {
            var colorsThatWillIdentifyOutsideBoard = ColorSet.OutsideBoardColors;
            var x = GetRightXWhereColorsStart(bitmap, colorsThatWillIdentifyOutsideBoard);

            var lowAllowedY = (int)(bitmap.Height * 0.4);
            var colorTolerance = 10;
            var currentY = 50;

            for (int y = currentY; y < lowAllowedY; y++)
            {
                var c = bitmap.GetPixel(x, y);
                if (IsColorMatch(c, colorsThatWillIdentifyOutsideBoard, colorTolerance))
                {
                    return y;
                }
            }
            return -1;
        }

        /// <summary>
        /// Gets sample from middle horizontally ans returns x where sample matches color
        /// </summary>
        /// <param name="bitmap"></param>
        /// <returns></returns>
        private int GetRightXWhereColorsStart(SKBitmap bitmap, List<SKColor> colors)
        {
            var isColor = true;
            // To avoid the Green Banner check from the right
            var checkForward = false;
            var xStart = bitmap.Width / 2;
            var xEnd = bitmap.Width;
            var yLowEnd = (int)(bitmap.Height * 0.1);
            var yHighEnd = (int)(bitmap.Height * 0.2);
            var direction = Direction.Vertical;
            var tryMargin = 0.2m;
            var tryMax = 2;
            var x = GetLinePosition(isColor, colors, direction, checkForward, bitmap,
                xStart, xEnd, yLowEnd, yHighEnd, tryMargin, tryMax);
            return x;

        }

        /// <summary>
        /// First probes only columns 0 to 1 over the middle band, which runs from twice
        /// topBandBottomY to the height minus that, e.g. 300 to 1300 for a 150 row on a 1600 tall
        /// shot; any cell color there means the board touches the screen edge and the result is 0.
        /// Otherwise it finds the outside-board area scanning backward from 60% of the width, steps
        /// past it, searches forward for the border with isColor false, and subtracts 1 and the
        /// half border width.
        /// </summary>
        private int GetBoardLeft(SKBitmap sKBitmap, int topBandBottomY, int halfBorderWidth)
        {
            var isColor = true;
            var colorsToFind = ColorSet.CellBorderColors;
            var checkForward = true;
            var direction = Direction.Vertical;
            var yLowStart = topBandBottomY * 2;
            var yHighStart = sKBitmap.Height - (topBandBottomY * 2);
            var xStart = 0;
            var xEnd = (int)(sKBitmap.Width * 0.6);
            var tryMargin = 0.6m;
            var tryMax = 10;
            var x = GetLinePosition(isColor, ColorSet.AnyCellColors, direction, checkForward, sKBitmap,
                0, 1, yLowStart, yHighStart, tryMargin, tryMax);
            if (x == -1)
            {
                //Means there is no black border so lets find the tile border
                var tryMaxW = 3;
                var l = GetLinePosition(true, ColorSet.OutsideBoardColors, direction, false, sKBitmap,
                    xStart, xEnd, yLowStart, yHighStart, 0.9m, tryMaxW);
                // Take one into the board
                if (l != -1)
                    l += 1;
                else
                    l = 0;// means no outside board colors to be found
                          // Find next black or white line

                var blackBorder = GetLinePosition(false, ColorSet.CellBorderColors, direction, checkForward, sKBitmap,
                    l + 1, xEnd, yLowStart, yHighStart, tryMargin, tryMax)
                    - 1 - halfBorderWidth;
                // E.g. a border result of 30 with halfBorderWidth 2 gives 27, then 26 after the
                // step back; a -1 result gives -4, which the clamp below raises to 0.
                x = blackBorder;

                //Move back into board
                if (x > 0)
                    x--;
            }
            else
            {
                // no black border = 0
                x = 0;
            }

            // Keeps the board's left coordinate non-negative.
            if (x < 0)
                x = 0;

            return x;
        }

        /// <summary>
        /// If the last three columns show any cell color, the board reaches the screen edge and
        /// Width - 1 is returned. Otherwise a backward scan from the right finds where
        /// outside-board colors end (fromcenter), a second backward scan between left + 50 and that
        /// x finds the border with isColor false, and the result is widened by the half border
        /// width and clamped to the last column.
        /// </summary>
        private int GetBoardRight(SKBitmap bitmap, int topBandBottomY, int left, int halfBorderWidth)
        {
            var colorsThatWillIdentifyBoardEnd = ColorSet.CellBorderColors;
            var direction = Direction.Vertical;
            var isColor = true;
            // To avoid the Green Banner check from the right
            var checkForward = false;
            var yLowEnd = topBandBottomY * 2;
            var yHighEnd = bitmap.Height - (topBandBottomY * 2);
            var xStart = left + 50;
            var xEnd = bitmap.Width;
            var tryMargin = 0.6m;
            var tryMax = 10;
            var x = GetLinePosition(isColor, ColorSet.AnyCellColors, Direction.Vertical, forwards: false, bitmap,
                xEnd - 3, xEnd, yLowEnd, yHighEnd, tryMargin, tryMax);
            if (x > -1)
            {
                return bitmap.Width - 1;
            }

            isColor = false;
            checkForward = false;
            var fromcenter = GetLinePosition(isColor, ColorSet.OutsideBoardColors, direction, checkForward, bitmap,
    xStart, xEnd, yLowEnd, yHighEnd, tryMargin, tryMax);
            var tryMargin2 = 0.2m;
            var tryMax2 = 15;
            x = GetLinePosition(isColor, colorsThatWillIdentifyBoardEnd, direction, checkForward, bitmap,
                xStart, fromcenter, yLowEnd, yHighEnd, tryMargin2, tryMax2);
            var x2 = x - 1;// its an array so minus one
                           // lets take back (and down a bit) 
            var tryMarginHorizontal = 0.5m;
            var tryMaxHorizontal = 10;

            // If the column just left of the found x is still border-colored over the band, that
            // find is taken as a thin stray line and a new search up to that column replaces x
            // when it succeeds.
            if (LineIsColor(bitmap, x2, x2, yLowEnd, yHighEnd, colorsThatWillIdentifyBoardEnd, tryMarginHorizontal, tryMaxHorizontal))
            {
                var tryMargin3 = 0.2m;
                var tryMax3 = 15;
                // Try to find an alternative border - non the little noise
                var xTry = GetLinePosition(isColor, colorsThatWillIdentifyBoardEnd, direction, checkForward, bitmap,
                    xStart, x2, yLowEnd, yHighEnd, tryMargin3, tryMax3);
                if (xTry > -1)
                    x = xTry;
            }

            var returnX = x + halfBorderWidth;

            if (returnX > bitmap.Width - 1)
                returnX = bitmap.Width - 1;

            return returnX;
        }

        /// <summary>
        /// Scans upward from 40% of the height to topBandBottomY + 1 for an outside-board row
        /// across left to right; if none exists that top band row is returned. Otherwise the found
        /// row x is stepped one down and a forward search with isColor false yields top, which gets
        /// a stray-line check like GetBoardRight's before the half border width is subtracted.
        /// </summary>
        private int GetBoardTop(SKBitmap bitmap, int topBandBottomY, int left, int right, int halfBorderWidth)
        {
            var colorsThatWillIdentifyBoardStart = ColorSet.CellBorderColors;
            var direction = Direction.Horizontal;

            var xLowStart = left;
            var xHighStart = right;
            var yStart = (int)(bitmap.Height * 0.4);
            var yEnd = topBandBottomY + 1;
            var tryMarginTakeOut = 0.98m;
            var tryMaxTakeOut = 5;
            // take out
            var x = GetLinePosition(isColor: true, ColorSet.OutsideBoardColors, direction, false, bitmap,
                xLowStart, xHighStart, yEnd, yStart, tryMarginTakeOut, tryMaxTakeOut);

            if (x == -1)
            {
                return yEnd;
            }

            // step one line into the board or else it will find the green top band
            x += 1;

            var tryMargin = 0.45m;
            var tryMax = 5;
            var top = GetLinePosition(isColor: false, colorsThatWillIdentifyBoardStart, direction, true, bitmap,
                xLowStart, xHighStart, x, yStart, tryMargin, tryMax);


            // run a linesegement into the board
            var y2 = top + 1;
            var tryMarginHorizontal = 0.45m;
            var tryMaxHorizontal = 10;
            // If the start position is noise we will not find the top, partly
            if (LineIsColor(bitmap, xLowStart, xHighStart, y2, y2, colorsThatWillIdentifyBoardStart, tryMarginHorizontal, tryMaxHorizontal))
            {
                var tryMargin2 = 0.45m;
                var tryMax2 = 10;
                // Try to find an alternative border - non the little noise
                var yTry = GetLinePosition(isColor: false, colorsThatWillIdentifyBoardStart, direction, true, bitmap,
                    xLowStart, xHighStart, y2, yStart, tryMargin2, tryMax2);
                if (yTry > -1)
                    top = yTry;
            }

            var returnY = top - halfBorderWidth;
            return returnY;
        }

        /// <summary>
        /// Places the expected bottom one board width below the top: 300 + 1079 + 1 = 1380 for left
        /// 0 and right 1079. Rows 1387 down to 1367 are scanned for a border-colored row whose row
        /// above is not; i + 1 is returned only when it lies strictly within 10 of yLow (1371 to
        /// 1389), otherwise yLow, which is also the result when no such row exists.
        /// </summary>
        private int GetBoardBottom(SKBitmap bitmap, int top, int left, int right)
        {
            // For the bottom we cant be shure of tryMax so we scan the precise position from below!


            var colors = ColorSet.CellBorderColors;
            var tryMargin = 0.45m;
            var tryMax = 3;

            var xLow = left;
            var xHigh = right;
            var yLow = top + (right - left) + 1;
            var halfCellSize = 7;
            var yLowSaveCheckTop = yLow - (halfCellSize * 2);
            var yHighStart = yLow + halfCellSize;
            var yPositionDirection = 1;

            int y = yLow;
            var clearMargin = 10;
            for (int i = yHighStart; i > yLowSaveCheckTop; i--)
            {
                if (LineIsColor(bitmap, xLow, xHigh, i, i, colors, tryMargin, tryMax)
                    && !LineIsColor(bitmap, xLow, xHigh, i - 1, i - 1, colors, tryMargin, tryMax))
                {
                    y = i;
                    y += yPositionDirection;
                    if ((yLow + clearMargin) > y && (yLow - clearMargin) < y)
                        return y;
                    else
                        return yLow;
                }
            }
            return yLow;
        }

        /// <summary>
        /// The letter area is 63% of the width and 90% of the height, inset 10% from the left and
        /// 3% from the top, leaving 27% on the right where GetPositionToAccesCellType points. A
        /// 100x100 cell at the origin gives (10,3,73,93).
        /// </summary>
        public override SKRectI GetBoardLetterRectangle(SKRectI cellRectangle)
        {
            var letterRectangleWidthPercentage = 0.63m;
            var letterRectangleHeightPercentage = 0.90m;
            var letterRectangleXStartPercentage = .10m;
            var letterRectangleYStartPercentage = .03m;

            var width = (int)System.Math.Round(cellRectangle.Width * letterRectangleWidthPercentage, System.MidpointRounding.AwayFromZero);
            var height = (int)System.Math.Round(cellRectangle.Height * letterRectangleHeightPercentage, System.MidpointRounding.AwayFromZero);
            int left = (int)System.Math.Round(cellRectangle.Left + (letterRectangleXStartPercentage * cellRectangle.Width), System.MidpointRounding.AwayFromZero);
            int top = (int)System.Math.Round(cellRectangle.Top + (letterRectangleYStartPercentage * cellRectangle.Height), System.MidpointRounding.AwayFromZero);

            return new SKRectI(left, top, left + width, top + height);
        }
        /// <summary>
        /// Points 2 px right of the letter and a tenth of its height above its bottom: letter
        /// (10,3,73,93) gives (75,84), inside strip A of GetCellRectanglesToPaint.
        /// </summary>
        public override Position GetPositionToAccesCellType(SKRectI letterRectangle)
        {
            var modifierWidth = 2;

            var modifierHeight = letterRectangle.Height / 10;
            var x = letterRectangle.Right + modifierWidth;
            var y = letterRectangle.Bottom - modifierHeight;

            return new Position(x, y);
        }

        /// <summary>
        /// edgeMargin is Height / 800 in integer math, e.g. 2 for a 1600 px shot and 0 below 800.
        /// The rack top is the first row whose tile-colored pixel count from the board's left x
        /// exceeds 5, moved up 2 rows; matches need not be adjacent, since the counter is never
        /// reset within a row. The bottom is the first row from top + 5 with no tile pixel, moved
        /// down 1, and either value stays 0 when its scan finds nothing.
        /// </summary>
        public override async Task<GridCellDictionary> GetRackGridCellDictionary(SKBitmap screenshotSKBitmap, GridCellDictionary boardCellDictionary)
        {
            GridCellDictionary gridCellDictionary = new GridCellDictionary();
            var edgeMargin = screenshotSKBitmap.Height / 800;
            var startY = boardCellDictionary.BottomY() + edgeMargin;
            var maxLetters = 7;


            // first find top of rack
            int topRackY = 0;
            for (int y = startY; y < screenshotSKBitmap.Height; y++)
            {
                var countInARow = 0;
                for (int x = boardCellDictionary.LeftX(); x < screenshotSKBitmap.Width; x++)
                {
                    var c = screenshotSKBitmap.GetPixel(x, y);
                    if (IsColorMatch(c, ColorSet.Tile_Colors, 20))
                    {
                        countInARow++;
                    }
                    if (countInARow > 5)
                    {
                        topRackY = y;
                        if (topRackY <= 0)
                            break;
                        topRackY -= 2;
                        break;
                    }
                }
                if (countInARow > 5)
                    break;
            }

            // now find bottom
            int bottomRackY = 0;
            var x2 = boardCellDictionary.LeftX();
            for (int y = topRackY + 5; y < screenshotSKBitmap.Height; y++)
            {
                var countInARow = 0;
                for (int x = x2; x < screenshotSKBitmap.Width; x++)
                {
                    var c = screenshotSKBitmap.GetPixel(x, y);
                    if (IsColorMatch(c, ColorSet.Tile_Colors, 20))
                    {
                        countInARow++;
                    }
                }
                if (countInARow == 0)
                {
                    bottomRackY = y;
                    if (bottomRackY >= screenshotSKBitmap.Height)
                        break;
                    bottomRackY += 1;
                    break;
                }
            }


            // The tile search begins at the board's left x. The rack height is used as the
            // expected tile width for the 90% jump.
            var paintLeft = x2;
            var rackHeight = bottomRackY - topRackY;

            // Each pass finds a left edge, jumps 90% of the rack height, finds a right edge,
            // shifts both one pixel left, stores the cell under (i, 0) and resumes 3 px past the
            // right edge; at most 7 tiles are collected.
            for (int i = 0; i < maxLetters; i++)
            {
                var scanOffset = new SKPoint(i, 0);
                var checkLeft = GetLinePosition(true,
                    ColorSet.Tile_Colors,
                    Direction.Vertical,
                    forwards: true,
                    screenshotSKBitmap,
                    paintLeft,
                    screenshotSKBitmap.Width,
                    topRackY,
                    bottomRackY,
                    0.60m,
                    20);

                if (checkLeft < 0)
                    break;

                paintLeft = checkLeft + (int)(rackHeight * 0.9m);

                var checkRight = GetLinePosition(false,
                    ColorSet.Tile_Colors,
                    Direction.Vertical,
                    forwards: true,
                    screenshotSKBitmap,
                    paintLeft,
                    screenshotSKBitmap.Width,
                    topRackY,
                    bottomRackY,
                    0.80m,
                    20);

                // No right edge found: the loop ends here too.
                if (checkRight < 0)
                    break;

                checkRight--;
                checkLeft--;
                SKRectI cellBitmapRectangle = new(checkLeft, topRackY, checkRight, bottomRackY);
                gridCellDictionary.AddGridCell(scanOffset, cellBitmapRectangle);
                paintLeft = checkRight + 3;
            }

            return gridCellDictionary;
        }


        /// <summary>
        /// Converts image to black and white only
        /// </summary>
        /// <param name="originalBitmap"></param>
        /// <returns></returns>
        public override SKBitmap ConvertToBlackAndWhite(SKBitmap originalBitmap)
        {
            // A null or zero-sized bitmap is returned as is rather than processed.
            if (originalBitmap == null || originalBitmap.Width <= 0 || originalBitmap.Height <= 0)
            {
                return originalBitmap;
            }

            // Create a new bitmap with the same dimensions
            SKBitmap blackAndWhiteBitmap = new SKBitmap(originalBitmap.Width, originalBitmap.Height, false);
            // Threshold 128 is lower than the Scrabble GO variant's 150, so more mid-grey pixels
            // turn white: a gray value of 140 becomes white here.
            var whiteThreshold = 128;
            // Iterate through each pixel in the original bitmap
            for (int y = 0; y < originalBitmap.Height; y++)
            {
                for (int x = 0; x < originalBitmap.Width; x++)
                {
                    // Get the color of the current pixel
                    SKColor originalColor = originalBitmap.GetPixel(x, y);

                    // Calculate the grayscale value using weighted averaging
                    byte grayscaleValue = (byte)(0.3 * originalColor.Red + 0.59 * originalColor.Green + 0.11 * originalColor.Blue);

                    // Set the color of the new bitmap pixel to grayscale value
                    byte newColorValue = grayscaleValue > whiteThreshold ? (byte)255 : (byte)0;

                    // Set the color of the new bitmap pixel to black if grayscale value is below the threshold
                    blackAndWhiteBitmap.SetPixel(x, y, new SKColor(newColorValue, newColorValue, newColorValue));

                }
            }

            // Return the resulting image
            return blackAndWhiteBitmap;
        }


        /// <summary>
        /// Works in place and returns the same bitmap. Limits for a 60x60 cell: top 18, left 18,
        /// right 30, bottom 42. Order here is top, bottom, left, right, then bottom again.
        /// </summary>
        public override SKBitmap RemoveBlackBorders(SKBitmap bitmap, bool useUmlauts)
        {
            var width = bitmap.Width;
            var height = bitmap.Height;



            //Remove black borders
            int topBreakYPos = (int)(height * 0.3);
            int leftBreakXPos = (int)(width * 0.3);
            int rightBreakXPos = (int)(width * 0.5);
            int bottomBreakYPos = (int)(height * 0.7);

            // Get top and side borders
            RemoveBlackBordersTop(bitmap, width, topBreakYPos, useUmlauts);
            RemoveBlackBordersBottom(bitmap, width, height, bottomBreakYPos);
            RemoveBlackBordersLeft(bitmap, height, leftBreakXPos);
            RemoveBlackBordersRight(bitmap, height, width, rightBreakXPos);

            // Get left over border points from bottom (half a cell width)
            RemoveBlackBordersBottom(bitmap, width, height, bottomBreakYPos);
            return bitmap;
        }

        /// <summary>
        /// Point painting runs on the color bitmap before thresholding, and the thresholded copy is
        /// what CleanCellFromBordersAndPoints cleans and returns.
        /// </summary>
        public override async Task<SKBitmap> PreProcessCellForOCRNoCrop(SKBitmap cellBitmap, bool useUmlauts)
        {
            cellBitmap = PaintPixelsNearPointsWhite(cellBitmap);            
            var blackAndWhiteBitmap = ConvertToBlackAndWhite(cellBitmap);            
            return await CleanCellFromBordersAndPoints(blackAndWhiteBitmap, useUmlauts);
        }

    }
}
