/*
 * Callback for export progress: overall counts, file counts, current file name.
 */
namespace BuildLandBusiness
{
    public delegate void ExportProgressDelegate(long progress, long count, int fileProgress, int fileCount, string currFile);
}
