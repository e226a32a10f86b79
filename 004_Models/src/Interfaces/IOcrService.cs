/*
 * Turns a screenshot stream into an OcrResult asynchronously, for the given WfDictionary.
 */
using Models.Models;

namespace Models.Interfaces;
public interface IOcrService
{
    Task<OcrResult> GetOcrResultAsync(Stream screenshotPhotoStream, WfDictionary wfDictionary);
}
