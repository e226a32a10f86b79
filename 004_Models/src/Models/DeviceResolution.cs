/*
 * Carries a width and a height as doubles, with no behavior of its own.
 */
namespace Models.Models;

public class DeviceResolution
{
    public double Width { get; set; }
    public double Height { get; set; }
}
