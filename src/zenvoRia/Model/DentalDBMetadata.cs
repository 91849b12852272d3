namespace zenvoRia.Model
{
    /// <summary>
    /// The licensee metadata that the launcher hands to the connector as XML on its standard input.
    /// </summary>
    public class DentalDBMetadata
    {
    }
}
