namespace CYVIVEX.MRO.Utilities
{
    /// <summary>
    /// Names of the time stamps at which a proximity task's object approached and veered away.
    /// </summary>
    public class ProximityMonitoringClassification
    {
        public const string APPROACHED_PROPERTY_NAME = "APPROACHED";
        public const string VEERED_PROPERTY_NAME = "VEERED";
    }
}
