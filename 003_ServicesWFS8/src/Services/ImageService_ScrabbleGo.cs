/*
 * Adapts the shared image pipeline of ImageServiceBase to Scrabble GO screenshots by supplying its
 * color set, its edge-ignore settings and a set of geometry overrides. GetBoardRectangleAsync
 * finds the top outer edge first, because the left, right and bottom searches all start from that
 * row, then narrows to the inner edges and pads them by half a border width. Each cell is split
 * into a letter rectangle, the strips around it and a sampled pixel whose color is matched against
 * the ColorSet lists to pick the cell type. The rack search needs the board cells first, since it
 * starts below their bottom. Cell preprocessing thresholds to black and white before stripping
 * borders.
 */
using Models.Models;
using ServicesWFS8.StaticData;
using SkiaSharp;
using System.Collections.Generic;
using System.Threading.Tasks;


namespace ServicesWFS8.Services
{
    public class ImageService_ScrabbleGo : ImageServiceBase
    {
        /// <summary>
        /// The base gets a ColorSetScrabbleGo and an IgnoreEdges that flags only the left edge,
        /// with 5 positions and the letter colors; a second ColorSetScrabbleGo is built only to
        /// read its LetterColors.
        /// </summary>
        public ImageService_ScrabbleGo() : base(
            new ColorSetScrabbleGo(),
            new IgnoreEdges(
                left: true,
                top: false,
                right: false,
                bottom: false,
                positionsOnEdge: 5,
                colorSetToIgnore: new ColorSetScrabbleGo().LetterColors
                ))
        {

        }

        /// <summary>
        /// One sixth of the cell width with integer division: a 60 px cell gives 10, and any cell
        /// narrower than 6 px gives 0.
        /// </summary>
        public override int GetCornerPaintSize(SKBitmap bwCellBitmap)
        {
            return bwCellBitmap.Width / 6;

        }

        /// <summary>
        /// Returns four strips that together cover the cell outside the letter rectangle: A is the
        /// full-width band above the letter, B and C flank it at letter height, and D is the
        /// full-width band below. For cell (0,0,100,100) and letter (10,10,90,78), as
        /// GetBoardLetterRectangle produces, they are (0,0,100,10), (0,10,10,78), (90,10,100,78)
        /// and (0,78,100,100).
        /// </summary>
        public override List<SKRectI> GetCellRectanglesToPaint(SKRectI cellRectangle, SKRectI letterRectangle)
        {
            var rect_A = new SKRectI
            {
                Left = cellRectangle.Left,
                Top = cellRectangle.Top,
                Right = cellRectangle.Right,
                Bottom = letterRectangle.Top,
            };

            var rect_B = new SKRectI
            {
                Left = cellRectangle.Left,
                Top = letterRectangle.Top,
                Right = letterRectangle.Left,
                Bottom = letterRectangle.Bottom,
            };

            var rect_C = new SKRectI
            {
                Left = letterRectangle.Right,
                Top = letterRectangle.Top,
                Right = cellRectangle.Right,
                Bottom = letterRectangle.Bottom,
            };

            var rect_D = new SKRectI
            {
                Left = cellRectangle.Left,
                Top = letterRectangle.Bottom,
                Right = cellRectangle.Right,
                Bottom = cellRectangle.Bottom,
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
        /// Edge order matters: topY comes first because the left and right searches sample the row
        /// at topY plus half the bitmap width, and the bottom search starts past where a board as
        /// tall as the screen is wide would end. The inner edges are then searched between the
        /// outer ones and pushed outward by half the inner border width, plus one pixel on the
        /// bottom, left and right, before the 15 by 15 grid size is attached in RectanglePlus.
        /// </summary>
        public override async Task<RectanglePlus> GetBoardRectangleAsync(SKBitmap sKBitmap)
        {
            var topY = FindTopOuterEdge(sKBitmap);
            var leftY = FindLeftOuterEdge(sKBitmap, topY);
            var rightY = FindRightOuterEdge(sKBitmap, topY);

            // E.g. 400 + 1080 + 25 = 1505 on a 1080-wide shot; FindBottomOuterEdge clamps this to
            // the last row when the bitmap is shorter and then scans upward.
            var startY = topY + sKBitmap.Width + 25;
            var bottomY = FindBottomOuterEdge(sKBitmap, startY);
            var rows = 15;
            var columns = 15;
            var halfBorderWidth = GetHalfInnerBorderWidth(sKBitmap, 7m, 1080, true);
            var innerEdgeTryMargin = 10;

            var topInnerY = FindTopInnerEdge(sKBitmap, leftY, rightY, topY, columns, innerEdgeTryMargin);
            topInnerY -= halfBorderWidth;
            var bottomInnerY = FindBottomInnerEdge(sKBitmap, leftY, rightY, bottomY, columns, innerEdgeTryMargin);
            bottomInnerY += halfBorderWidth + 1;

            var linetryMargin = 20;
            var leftInnerX = FindLeftInnerEdge(sKBitmap, topInnerY, bottomInnerY, leftY, columns, innerEdgeTryMargin, linetryMargin);
            leftInnerX -= halfBorderWidth + 1;

            var rightInnerX = FindRightInnerEdge(sKBitmap, topInnerY, bottomInnerY, rightY, columns, innerEdgeTryMargin, linetryMargin);
            rightInnerX += halfBorderWidth + 1;

            var boardRectangle = new SKRectI(leftInnerX, topInnerY, rightInnerX, bottomInnerY);
            return new RectanglePlus(boardRectangle, columns, rows);
        }

        /// <summary>
        /// Checks run in a fixed order with tolerance 20 and the first matching list wins: TL, DL,
        /// TW, DW, tile, grey empty. A DW-colored center cell is reported Empty rather than DW, and
        /// a color matching no list falls through to Letter.
        /// </summary>
        public override CellTypeEnm GetBoardCellType(SKBitmap boardBitmap, SKRectI letterRectangle, GridCellDictionary gridCells, int x, int y)
        {
            var colorToCheck = GetPixelColorToAccessBoardCellType(boardBitmap, letterRectangle);

            if (IsColorMatch(colorToCheck, ColorSet.TL_Bonus_Colors, 20))
                return CellTypeEnm.TL;
            else if (IsColorMatch(colorToCheck, ColorSet.DL_Bonus_Colors, 20))
                return CellTypeEnm.DL;
            else if (IsColorMatch(colorToCheck, ColorSet.TW_Bonus_Colors, 20))
                return CellTypeEnm.TW;
            else if (IsColorMatch(colorToCheck, ColorSet.DW_Bonus_Colors, 20))
            {
                if (gridCells.IsCenterCell(x, y))
                    return CellTypeEnm.Empty;
                else
                    return CellTypeEnm.DW;
            }
            else if (IsColorMatch(colorToCheck, ColorSet.Tile_Colors, 20))
                return CellTypeEnm.Letter;
            else if (IsColorMatch(colorToCheck, ColorSet.EmptyCell_Grey_Colors, 20))
                return CellTypeEnm.Empty;

            return CellTypeEnm.Letter;
        }


        /// <summary>
        /// Walks down the center column from a quarter to half the height until it meets an
        /// outside-board color, then asks GetLinePosition for the first horizontal cell-border line
        /// from that row to half height, ignoring 10 px at each side. Returns 1 when no
        /// outside-board pixel appears in that range.
        /// </summary>
        private int FindTopOuterEdge(SKBitmap bitmap)
        {
            var x = bitmap.Width / 2;
            var lowY = bitmap.Height / 4;
            var highY = bitmap.Height / 2;
            for (int y = lowY; y < highY; y++)
            {
                var c = bitmap.GetPixel(x, y);
                if (IsColorMatch(c, ColorSet.OutsideBoardColors, 20))
                {
                    var margin = 10;
                    bool isColor = true;
                    bool checkForward = true;
                    var tryMargin = 0.9m;
                    return GetLinePosition(isColor, ColorSet.CellBorderColors, Direction.Horizontal, checkForward, bitmap, margin, bitmap.Width - margin, y, highY, tryMargin, 20);
                }
            }
            return 1;
        }



        /// <summary>
        /// Scans left to right along the row at yTop plus half the bitmap width, which is mid-board
        /// when the board is about as tall as the screen is wide, and returns the first
        /// cell-border-colored x, or 1 if none.
        /// </summary>
        private int FindLeftOuterEdge(SKBitmap bitmap, int yTop)
        {
            var y = yTop + (bitmap.Width / 2);
            for (int x = 0; x < bitmap.Width; x++)
            {
                var c = bitmap.GetPixel(x, y);
                if (IsColorMatch(c, ColorSet.CellBorderColors, 20))
                {
                    return x;
                }
            }
            return 1;
        }

        /// <summary>
        /// Same row as FindLeftOuterEdge but scanned from the last column leftward, so it yields
        /// the rightmost cell-border x, or 1 if none.
        /// </summary>
        private int FindRightOuterEdge(SKBitmap bitmap, int yTop)
        {
            var y = yTop + (bitmap.Width / 2);
            for (int x = bitmap.Width - 1; x >= 0; x--)
            {
                var c = bitmap.GetPixel(x, y);
                if (IsColorMatch(c, ColorSet.CellBorderColors, 20))
                {
                    return x;
                }
            }
            return 1;
        }

        /// <summary>
        /// Clamps the start into the bitmap, walks up the center column to the first outside-board
        /// pixel, then runs a backward horizontal cell-border search between half height and that
        /// row. Row 0 is never sampled, and 1 is returned when nothing matches.
        /// </summary>
        private int FindBottomOuterEdge(SKBitmap bitmap, int yStart)
        {
            if (yStart >= bitmap.Height)
                yStart = bitmap.Height - 1;


            var x = bitmap.Width / 2;
            var highY = bitmap.Height / 2;
            for (int y = yStart; y > 0; y--)
            {
                var c = bitmap.GetPixel(x, y);
                if (IsColorMatch(c, ColorSet.OutsideBoardColors, 20))
                {
                    var margin = 10;
                    var checkForward = false;
                    var tryMargin = 0.9m;
                    bool isColor = true;
                    return GetLinePosition(isColor, ColorSet.CellBorderColors, Direction.Horizontal, checkForward, bitmap, margin, bitmap.Width - margin, highY, y, tryMargin, 20);
                }
            }
            return 1;
        }


        /// <summary>
        /// The letter area is 80% of the cell width and 68% of its height, inset 10% from the left
        /// and top and rounded away from zero, leaving 10% on the right and 22% below. A 50x50 cell
        /// at (200,300) gives (205,305,245,339).
        /// </summary>
        public override SKRectI GetBoardLetterRectangle(SKRectI cellRectangle)
        {
            var letterRectangleWidthPercentage = 0.80m;
            var letterRectangleHeightPercentage = 0.68m;
            var letterRectangleXStartPercentage = 0.10m;
            var letterRectangleYStartPercentage = 0.10m;

            var width = (int)System.Math.Round(cellRectangle.Width * letterRectangleWidthPercentage, System.MidpointRounding.AwayFromZero);
            var height = (int)System.Math.Round(cellRectangle.Height * letterRectangleHeightPercentage, System.MidpointRounding.AwayFromZero);
            int left = (int)System.Math.Round(cellRectangle.Left + (letterRectangleXStartPercentage * cellRectangle.Width), System.MidpointRounding.AwayFromZero);
            int top = (int)System.Math.Round(cellRectangle.Top + (letterRectangleYStartPercentage * cellRectangle.Height), System.MidpointRounding.AwayFromZero);

            return new SKRectI(left, top, left + width, top + height);
        }


        /// <summary>
        /// Both offsets come from the letter width: a 40 px wide letter at left 205 with bottom 339
        /// gives x = 205 + 20 - 4 = 221 and y = 339, slightly left of center on the letter's bottom
        /// edge.
        /// </summary>
        public override Position GetPositionToAccesCellType(SKRectI letterRectangle)
        {
            var modifierWidth = letterRectangle.Width / 2;
            var modifierHeight = letterRectangle.Width / 10;
            var x = letterRectangle.Left + modifierWidth - modifierHeight;
            var y = letterRectangle.Bottom;

            return new Position(x, y);
        }



        /// <summary>
        /// Finds the rack band, then walks up to 7 tiles left to right starting at x 0: a left edge
        /// is the first column GetLinePosition reports as tile-colored, the right-edge search
        /// starts 90% of the rack height later, both edges shift one pixel left, and the cell is
        /// stored under key (i, 0). The next search resumes 3 px past the right edge, and the loop
        /// stops early when no left edge is found.
        /// </summary>
        public override async Task<GridCellDictionary> GetRackGridCellDictionary(SKBitmap screenshotSKBitmap, GridCellDictionary boardCellDictionary)
        {
            GridCellDictionary gridCellDictionary = new GridCellDictionary();
            var edgeMargin = 20;
            var maxLetters = 7;
            var startY = boardCellDictionary.BottomY();
            int startX = screenshotSKBitmap.Width / 4;


            var topRackY = GetRackTop(screenshotSKBitmap, boardCellDictionary);

            var bottomRackY = GetRackBottom(screenshotSKBitmap, topRackY);

            var paintLeft = 0;
            // The rack height is used as the expected tile width. With a 120 px rack, the jump
            // after each left edge is 108 px.
            var rackHeight = bottomRackY - topRackY;

            for (int i = 0; i < maxLetters; i++)
            {
                var scanOffset = new SKPoint(i, 0);

                var checkLeft = GetLinePosition(true, ColorSet.Tile_Colors, Direction.Vertical, true, screenshotSKBitmap, paintLeft, screenshotSKBitmap.Width, topRackY, bottomRackY, 0.60m, 20);
                if (checkLeft < 0)
                    break;
                paintLeft = checkLeft + (int)(rackHeight * 0.9m);

                var checkRight = GetLinePosition(false, ColorSet.Tile_Colors, Direction.Vertical, true, screenshotSKBitmap, paintLeft, screenshotSKBitmap.Width, topRackY, bottomRackY, 0.80m, 20);
                checkRight--;
                checkLeft--;

                SKRectI cellBitmapRectangle = new(checkLeft, topRackY, checkRight, bottomRackY);
                gridCellDictionary.AddGridCell(scanOffset, cellBitmapRectangle);

                paintLeft = checkRight + 3;
            }

            return gridCellDictionary;
        }

        /// <summary>
        /// Searches downward for the first full-width row GetLinePosition accepts as tile-colored,
        /// starting 20 px below the board's bottom so board tiles are not picked up.
        /// </summary>
        private int GetRackTop(SKBitmap sKBitmap, GridCellDictionary boardCellDictionary)
        {
            bool isColor = true;
            bool checkForward = true;
            var tryMargin = 0.09m;
            var xStartTopRack = 0;
            var xEndTopRack = sKBitmap.Width;

            var startEdgeDistance = 20;
            var searchTopRackYStart = boardCellDictionary.BottomY() + startEdgeDistance;
            var searchTopRackYEnd = sKBitmap.Height;
            var topRackY = GetLinePosition(isColor, ColorSet.Tile_Colors, Direction.Horizontal, checkForward, sKBitmap, xStartTopRack, xEndTopRack, searchTopRackYStart, searchTopRackYEnd, tryMargin, 20);

            return topRackY;
        }

        /// <summary>
        /// Looks downward from the rack top for the first row that is neither tile- nor
        /// letter-colored; letter colors are added so letters printed on tiles do not end the rack
        /// early.
        /// </summary>
        private int GetRackBottom(SKBitmap sKBitmap, int rackTop)
        {
            bool isColor = false;
            bool checkForward = true;
            var tryMargin = 0.97m;
            var xStart = 0;
            var xEnd = sKBitmap.Width;
            var yStart = rackTop;
            var yEnd = sKBitmap.Height;

            var colorsToFind = new List<SKColor>();
            colorsToFind.AddRange(ColorSet.Tile_Colors);
            colorsToFind.AddRange(ColorSet.LetterColors);

            var bottomY = GetLinePosition(isColor, colorsToFind, Direction.Horizontal, checkForward, sKBitmap, xStart, xEnd, yStart, yEnd, tryMargin, 20);
            return bottomY;
        }

        public override async Task<SKBitmap> PreProcessCellForOCRNoCrop(SKBitmap cellBitmap, bool useUmlauts)
        {
            //First remove the blue points 
            var cellBitmapWithoutPoints = PaintBlueScrabbleGOLetterPixelsBlackAndPointsWhite(cellBitmap);
            //Convert to black and white for safety
            cellBitmapWithoutPoints = ConvertToBlackAndWhite(cellBitmap);
            //Remove black borders
            return await CleanCellFromBordersAndPoints(cellBitmapWithoutPoints, useUmlauts);
        }



        /// <summary>
        /// Converts image to black and white only
        /// </summary>
        /// <param name="originalBitmap"></param>
        /// <returns></returns>
        public override SKBitmap ConvertToBlackAndWhite(SKBitmap originalBitmap)
        {
            // Create a new bitmap with the same dimensions
            SKBitmap blackAndWhiteBitmap = new SKBitmap(originalBitmap.Width, originalBitmap.Height, false);
            // Gray is 0.3R + 0.59G + 0.11B, whose weights sum to 1 so the byte cast stays within
            // range; above 150 the pixel becomes white, otherwise black. E.g. (120,160,100) gives
            // 141 and turns black. The source bitmap is left untouched.
            var whiteThreshold = 150;
            // Iterate through each pixel in the original bitmap
            for (int y = 0; y < originalBitmap.Height; y++)
            {
                // The three-byte SKColor constructor makes every output pixel fully opaque.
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
        /// Clears borders in place and returns the same bitmap instance. Limits for a 50x50 cell:
        /// top 15, left 15, right 30, bottom 35. Order is left, top, right, bottom, then top once
        /// more.
        /// </summary>
        public override SKBitmap RemoveBlackBorders(SKBitmap bitmap, bool useUmlauts)
        {
            var width = bitmap.Width;
            var height = bitmap.Height;

            //Remove black borders
            int topBreakYPos = (int)(height * 0.3);
            int leftBreakXPos = (int)(width * 0.3);
            int rightBreakXPos = (int)(width * 0.6);
            int bottomBreakYPos = (int)(height * 0.7);

            // Get top and side borders
            RemoveBlackBordersLeft(bitmap, height, leftBreakXPos);
            RemoveBlackBordersTop(bitmap, width, topBreakYPos, useUmlauts);
            RemoveBlackBordersRight(bitmap, height, width, rightBreakXPos);
            RemoveBlackBordersBottom(bitmap, width, height, bottomBreakYPos);

            // For second pass for getting rid of leftover border points
            RemoveBlackBordersTop(bitmap, width, topBreakYPos, useUmlauts);
            return bitmap;
        }
    }
}
