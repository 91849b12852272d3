/*
 * Holds a return reason keyword and notes; outside code can create it only through the
 * two-argument constructor.
 */
namespace zenvoRia.Common.Model
{
    [welnodor.GenerateXmlSerializerInclude]
    public class ReturnInfo
    {
        public string ReturnReasonKeyword { get; set; }

        public string Notes { get; set; }

        private ReturnInfo() { }

        public ReturnInfo(string rrKeyword, string notes)
        {
            ReturnReasonKeyword = rrKeyword;
            Notes = notes;
        }
    }
}
