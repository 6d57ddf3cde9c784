/// <summary>
/// State of a Matrix after its last operation (MAT_OK, or the error that ended it); the same value is
/// kept in the shared RunStatistics.
/// </summary>
public enum MatrixStatus
{
    MAT_OK = 0,
    MAT_INVALIDBOUNDS,
    MAT_NOMEMORY,
    MAT_NOMATRIX,
    MAT_NODATA,
    MAT_READERROR,
    MAT_WRITEERROR,
    MAT_DIMENSION,
    MAT_SINGULARITY,
    MAT_PRECLOST,
}
