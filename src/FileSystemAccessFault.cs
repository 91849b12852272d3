/*
 * Data contract carrying a location and the underlying error message text, both serialized.
 */
using System.Runtime.Serialization;

namespace zenvoRia.Common
{
	[DataContract]
	public class FileSystemAccessFault
	{
		[DataMember]
		public string Location
		{
			get;
			set;
		}

		[DataMember]
		public string OriginalErrorMessage
		{
			get;
			set;
		}
	}
}
