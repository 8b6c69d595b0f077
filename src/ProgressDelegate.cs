/*
 * Callback reporting a value out of a maximum, under a title.
 */
namespace BuildLandBusiness
{
    public delegate void ProgressDelegate(int value, int max, string title);
}
