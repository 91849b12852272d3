namespace zenvoRia.Model
{
    /// <summary>
    /// The DentalShare settings, read from defaultsettings-DentalShare.xml and settings-DentalShare.xml.
    /// </summary>
    public class DentalShareSettings
    {
        /// <summary>
        /// The folder of the connector's service info and config.
        /// </summary>
        public string garnoTroConfigDir { get; set; }
    }
}
