/*
 * Log severity and category values; Util logs its errors under Update.
 */
namespace DorriRel {
    public enum LogLevels : int {
        Error = 0,
        Info = 1,
    }

    public enum LogTypes : int {
        Update = 0,
    }
}
