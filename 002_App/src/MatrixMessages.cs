/// <summary>
/// Texts of the matrix errors, one a MatrixStatus; Matrix.ReportError shows them when the caller
/// gives no message of its own.
/// </summary>
internal static class MatrixMessages
{
    internal static string InvalidBounds()
    {
        return "Matrix index out of bounds.";
    }

    internal static string NoMemory()
    {
        return "Not enough memory for the matrix.";
    }

    internal static string NoMatrix()
    {
        return "No matrix.";
    }

    internal static string NoData()
    {
        return "The matrix holds no data.";
    }

    internal static string ReadError()
    {
        return "The matrix could not be read.";
    }

    internal static string WriteError()
    {
        return "The matrix could not be written.";
    }

    internal static string DimensionMismatch()
    {
        return "The matrix dimensions do not match.";
    }

    internal static string Singularity()
    {
        return "The matrix is singular.";
    }

    internal static string PrecisionLost()
    {
        return "Precision lost in the matrix computation.";
    }

    internal static string UnknownError()
    {
        return "Unknown matrix error.";
    }
}
