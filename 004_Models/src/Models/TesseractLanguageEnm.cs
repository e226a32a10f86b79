/*
 * Two OCR language codes, dan and eng, in the form Tesseract uses.
 */
namespace Models.Models;
public enum TesseractLanguageEnm
{
    dan,
    eng
}
