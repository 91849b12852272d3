namespace zenvoRia.Common.Model
{
    /// <summary>
    /// The parameterless private constructor is for XmlSerializer; code creates instances with the
    /// keyword and notes.
    /// </summary>
    [welnodor.GenerateXmlSerializerIncludeAttribute]
    public class ReturnInfo
    {
        public string ReturnReasonKeyword { get; set; }

        public string Notes { get; set; }

        // ctor for serialization
        private ReturnInfo() { }

        public ReturnInfo(string rrKeyword, string notes)
        {
            this.ReturnReasonKeyword = rrKeyword;
            this.Notes = notes;
        }
    }
}
