namespace Lantavia.EnterpriseCenter.AppData.Bean
{
    /// <summary>
    /// One error report as it is serialised to the error log: where it happened, the machine and
    /// the operation under way.
    /// </summary>
    public class LogData
    {
        public string module { get; set; }
        public string affairType { get; set; }
        public string affair { get; set; }
        public string Browser { get; set; }
        public string CPU { get; set; }
        public string GPU { get; set; }
        public string Memory { get; set; }
        public string CurrentOperation { get; set; }
        public string Memo { get; set; }
        public string logtime { get; set; }
    }
}
