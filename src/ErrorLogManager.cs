/*
 * Names two log severity codes: success is 0, error is 4.
 */
namespace DetectorThinClient
{
    public class ErrorLogManager
    {
        public enum Severity { success = 0, error = 4 }
    }
}
