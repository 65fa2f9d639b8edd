/*
 * Chooses how a pool grows: by increment or by doubling.
 */
namespace SG
{
    public enum PoolInflationType
    {
        INCREMENT,
        DOUBLE
    }
}
