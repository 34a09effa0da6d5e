/// <summary>
/// Distance units.
/// </summary>
public enum DistanceUnit
{
    /// <summary>
    /// Pixels.
    /// </summary>
    Pixels,

    /// <summary>
    /// Inches based on DPI/PPI.
    /// </summary>
    Inches,

    /// <summary>
    /// Centimeters based on DPI/PPI.
    /// </summary>
    Centimeters
}
