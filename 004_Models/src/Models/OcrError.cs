/*
 * Pairs an OcrErrorType with its message; OcrResult keeps these in a list and groups them by type.
 */
namespace Models.Models;

public class OcrError
{
    public OcrErrorType ErrorType { get; set; }
    public string Message { get; set; }

    public OcrError(OcrErrorType ocrErrorType, string ocrErrorMessage)
    {
        ErrorType = ocrErrorType;
        Message = ocrErrorMessage;
    }
}
