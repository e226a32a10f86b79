/*
 * Decides whether a cropped black-and-white letter bitmap matches any stored pattern for a given
 * character. It picks the pattern table by the SolverApp value fixed at construction. Matching
 * runs on a worker task and stops at the first pattern that fits. A second method renders a
 * pattern, scaled to a bitmap, over that bitmap so the match can be inspected.
 */
using Models.Interfaces;
using Models.Models;
using ServicesWFS8.StaticData;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Models;

namespace ServicesWFS8.Services
{
    public class LetterPatternService : ILetterPatternService
    {


        /// <summary>
        /// Chooses which static pattern table IsThisLetterAsync reads. Only three values have
        /// tables, and any other value fails there with NotImplementedException.
        /// </summary>
        public SolverApp SolverApp { get; }

        public LetterPatternService(SolverApp solverApp)
        {
            SolverApp = solverApp;
        }

        public async Task<bool> IsThisLetterAsync(string letter, SKBitmap croppedbwLetterSKBitmap)
        {
            // Requires exactly one character: "AB" or an empty string throws ArgumentException,
            // and a null letter fails on the Length access.
            if (letter.Length != 1)
            {
                throw new System.ArgumentException("The letter parameter should be a single character.");
            }

            char letterChar = letter[0];

            return await Task.Run(() =>
            {
                // Each branch follows the same rule. It returns true on the first pattern whose
                // IsLetter accepts the bitmap, and false if every pattern fails or the list is
                // empty. A character missing from the table throws KeyNotFoundException, which
                // surfaces to the caller through the awaited task.
                switch (SolverApp)
                {
                    case SolverApp.Wordfeud:
                        if (LetterPatterns_Wordfeud.letterPatterns.TryGetValue(letterChar, out var patternsWF))
                        {
                            foreach (var pattern in patternsWF)
                            {
                                bool isLetter = pattern.IsLetter(croppedbwLetterSKBitmap);
                                if (isLetter)
                                {
                                    return true;
                                }
                            }
                            return false;
                        }
                        else
                        {
                            throw new KeyNotFoundException($"No pattern found in LetterPatterns_Wordfeud for letter '{letterChar}'.");
                        }

                    case SolverApp.WordsWithFriends:
                        if (LetterPatterns_WordsWithFriends.letterPatterns.TryGetValue(letterChar, out var patternsWWF))
                        {
                            foreach (var pattern in patternsWWF)
                            {
                                bool isLetter = pattern.IsLetter(croppedbwLetterSKBitmap);
                                if (isLetter)
                                {
                                    return true;
                                }
                            }
                            return false;
                        }
                        else
                        {
                            throw new KeyNotFoundException($"No pattern found in LetterPatterns_WordsWithFriends for letter '{letterChar}'.");
                        }

                    case SolverApp.ScrabbleGo:
                        if (LetterPatterns_ScrabbleGO.letterPatterns.TryGetValue(letterChar, out var patternsSG))
                        {
                            foreach (var pattern in patternsSG)
                            {
                                bool isLetter = pattern.IsLetter(croppedbwLetterSKBitmap);
                                if (isLetter)
                                {
                                    return true;
                                }
                            }
                            return false;
                        }
                        else
                        {
                            throw new KeyNotFoundException($"No pattern found in LetterPatterns_ScrabbleGo for letter '{letterChar}'.");
                        }

                    default:
                        throw new NotImplementedException($"SolverApp {SolverApp} is not implemented.");
                }
            });
        }


        public async Task<SKBitmap> DrawLetterPatternAsync(LetterPattern letterPattern, SKBitmap croppedbwLetterSKBitmap)
        {

            return await Task.Run(() =>
            {
                // The pattern is rescaled to the bitmap's dimensions first, so its coordinates
                // line up with the bitmap's pixels.
                LetterPattern scaled = letterPattern.ScalePatternToImageSize(croppedbwLetterSKBitmap);
                // Draws on a new transparent bitmap of the same size after copying the input onto
                // it, so the input is not drawn on.
                SKBitmap drawnBitmap = new SKBitmap(croppedbwLetterSKBitmap.Width, croppedbwLetterSKBitmap.Height, isOpaque: false);

                using (SKCanvas canvas = new SKCanvas(drawnBitmap))
                {
                    // Draw the original bitmap
                    canvas.DrawBitmap(croppedbwLetterSKBitmap, 0, 0);

                    // Define paints for black and white pixels
                    using var blackPixelPaint = new SKPaint
                    {
                        Color = SKColors.Yellow,
                        IsAntialias = false,
                        StrokeWidth = 1
                    };
                    // White-pixel points are drawn after the black ones, so a coordinate that
                    // appears in both lists ends up blue.
                    using var whitePixelPaint = new SKPaint
                    {
                        Color = SKColors.Blue,
                        IsAntialias = false,
                        StrokeWidth = 1
                    };
                    // One-unit squares mark each pattern coordinate as a single pixel.
                    float pointSize = 1f;

                    // Draw black pixels
                    foreach (var (x, y) in scaled.BlackPixels)
                    {
                        canvas.DrawRect(x, y, pointSize, pointSize, blackPixelPaint);
                    }

                    // Draw white pixels
                    foreach (var (x, y) in scaled.WhitePixels)
                    {
                        canvas.DrawRect(x, y, pointSize, pointSize, whitePixelPaint);
                    }
                }

                return drawnBitmap;
            });
        }

    }
}
