/*
 * XML-serializable file entry holding a name and a hash.
 */
using System.Xml.Serialization;

namespace zenvoRia.Common
{
    [XmlType(TypeName = "File")]
    public class Share3DPreviewFileInfo
    {
        public string Name { get; set; }
        public string Hash { get; set; } 
    }
}
