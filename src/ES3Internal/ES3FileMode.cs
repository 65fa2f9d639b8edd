/*
 * Selects whether an ES3Internal file is opened to read, write or append.
 */
namespace ES3Internal
{
    public enum ES3FileMode
    {
        Read,
        Write,
        Append
    }
}
