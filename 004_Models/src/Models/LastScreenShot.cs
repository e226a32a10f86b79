/*
 * Holds a screenshot path, date and optional image stream under the standard dispose pattern;
 * Dispose disposes the stream once, while the finalizer only marks the object disposed.
 */
namespace Models.Models;
public class LastScreenShot : IDisposable
{
    private bool _disposed = false;

    public string? Path { get; set; }
    public DateTime Date { get; set; }
    public Stream? ImageStream { get; set; }

    protected virtual void Dispose(bool disposing)
    {
        if (!_disposed)
        {
            if (disposing)
            {
                ImageStream?.Dispose();
            }
            _disposed = true;
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    ~LastScreenShot()
    {
        Dispose(false);
    }
}
