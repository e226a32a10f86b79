using SkiaSharp;

namespace Models.Models;

/// <summary>
/// A reference bitmap template for one letter: pixel positions that must be black and positions
/// that must be white, given at a reference size.
/// </summary>
public class LetterPattern
{
    public char Letter { get; }
    public int ReferenceHeight { get; }
    public int ReferenceWidth { get; }
    public HashSet<(int x, int y)> BlackPixels { get; }
    public HashSet<(int x, int y)> WhitePixels { get; }

    public LetterPattern(char letter, int referenceHeight, int referenceWidth, HashSet<(int x, int y)> blackPixels, HashSet<(int x, int y)> whitePixels)
    {
        Letter = letter;
        ReferenceHeight = referenceHeight;
        ReferenceWidth = referenceWidth;
        BlackPixels = blackPixels;
        WhitePixels = whitePixels;
    }

    /// <summary>
    /// Expects a black-and-white bitmap. The test reads only the red channel: above 128 counts as
    /// white. A single mismatch rejects the letter.
    /// </summary>
    public bool IsLetter(SKBitmap croppedbwLetterSKBitmap)
    {
        var convertedLetterPattern = ScalePatternToImageSize(croppedbwLetterSKBitmap);

        foreach (var pixel in convertedLetterPattern.BlackPixels)
        {
            var bitmapPixelValue = croppedbwLetterSKBitmap.GetPixel(pixel.x, pixel.y);
            if (bitmapPixelValue.Red > 128) return false;
        }
        foreach (var pixel in convertedLetterPattern.WhitePixels)
        {
            var bitmapPixelValue = croppedbwLetterSKBitmap.GetPixel(pixel.x, pixel.y);
            if (bitmapPixelValue.Red <= 128) return false;
        }
        return true;
    }

    /// <summary>
    /// Scales the template to the bitmap by rounding. For example, with a reference width of 20 and
    /// a bitmap width of 30, x=7 maps to round(10.5)=10 (banker's rounding). Pixels that round to
    /// the same point merge in the set. A point that rounds to Width or Height is kept on the last
    /// column or row, inside the bitmap.
    /// </summary>
    public LetterPattern ScalePatternToImageSize(SKBitmap croppedbwLetterSKBitmap)
    {
        float scaleX = (float)croppedbwLetterSKBitmap.Width / ReferenceWidth;
        float scaleY = (float)croppedbwLetterSKBitmap.Height / ReferenceHeight;

        int maxX = croppedbwLetterSKBitmap.Width - 1, maxY = croppedbwLetterSKBitmap.Height - 1;
        var scaledBlackPixels = BlackPixels.Select(pixel => (x: Math.Min((int)Math.Round(pixel.x * scaleX), maxX), y: Math.Min((int)Math.Round(pixel.y * scaleY), maxY))).ToHashSet();
        var scaledWhitePixels = WhitePixels.Select(pixel => (x: Math.Min((int)Math.Round(pixel.x * scaleX), maxX), y: Math.Min((int)Math.Round(pixel.y * scaleY), maxY))).ToHashSet();

        return new LetterPattern(Letter,croppedbwLetterSKBitmap.Height, croppedbwLetterSKBitmap.Width, scaledBlackPixels, scaledWhitePixels);
    }
}
