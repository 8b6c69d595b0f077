/*
 * Callback for import progress: overall counts, file counts, current file name.
 */
namespace BuildLandBusiness
{
    public delegate void ImportProgressDelegate(long progress, long count, int fileProgress, int fileCount, string currFile);
}
