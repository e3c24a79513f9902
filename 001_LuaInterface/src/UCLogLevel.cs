/// <summary>
/// Log levels where ERR is 0, WARNING 1 and DEBUG 2.
/// </summary>
internal enum UCLogLevel
{
    // Fields
    UCLOG_LEVEL_DEBUG = 2,
    UCLOG_LEVEL_ERR = 0,
    UCLOG_LEVEL_WARNING = 1
}
