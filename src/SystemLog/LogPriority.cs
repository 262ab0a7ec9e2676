/*
 * Two severity levels that Logger writes by name into each entry.
 */
namespace ValreNex.SystemLog
{
    public enum LogPriority
    {
        LOW_ERROR,
        MEDIUM_ERROR
    }
}
