/*
 * Declares, for one SolverApp, an async test of a cropped black-and-white letter bitmap against a
 * letter, and drawing a LetterPattern onto it.
 */
using Models.Models;
using SkiaSharp;

namespace Models.Interfaces;
public interface ILetterPatternService 
{
    SolverApp SolverApp { get; }
    Task<bool> IsThisLetterAsync(string letter, SKBitmap croppedbwLetterSKBitmap);
    Task<SKBitmap> DrawLetterPatternAsync(LetterPattern letterPattern, SKBitmap croppedbwLetterSKBitmap);
}
