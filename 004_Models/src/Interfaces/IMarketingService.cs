/*
 * Returns an OcrResult from a call that takes no input, unlike IOcrService.
 */
using Models.Models;

namespace Models.Interfaces;
public interface IMarketingService
{
    OcrResult GetMarketingOcrResult();
}
