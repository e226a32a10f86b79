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
            // A scaled point that lands exactly on Width or Height would fall outside the bitmap,
            // since rounding can reach that edge.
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
    /// the same point merge in the set.
    /// </summary>
    public LetterPattern ScalePatternToImageSize(SKBitmap croppedbwLetterSKBitmap)
    {
        float scaleX = (float)croppedbwLetterSKBitmap.Width / ReferenceWidth;
        float scaleY = (float)croppedbwLetterSKBitmap.Height / ReferenceHeight;

        var scaledBlackPixels = BlackPixels.Select(pixel => (x: (int)Math.Round(pixel.x * scaleX), y: (int)Math.Round(pixel.y * scaleY))).ToHashSet();
        var scaledWhitePixels = WhitePixels.Select(pixel => (x: (int)Math.Round(pixel.x * scaleX), y: (int)Math.Round(pixel.y * scaleY))).ToHashSet();

        return new LetterPattern(Letter,croppedbwLetterSKBitmap.Height, croppedbwLetterSKBitmap.Width, scaledBlackPixels, scaledWhitePixels);
    }
}
