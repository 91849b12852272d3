using Welnodor.ThirdPartyConnector.Common.Model;
using System;
using System.Xml.Serialization;

namespace zenvoRia.Common.Model
{
    [welnodor.GenerateXmlSerializerInclude]
    public partial class GarnoTroTransferMetadata : TransferMetadataBase
    {
        private MessageDirection _messageDirection;

        public ReturnInfo ReturnInfo { get; set; }

        /// <summary>
        /// XmlSerializer honours the ...Specified convention, so ReturnInfo is written only when it
        /// is not null.
        /// </summary>
        [XmlIgnore]
        public bool ReturnInfoSpecified => ReturnInfo != null;

        public CaseImportInfo ImportInfo { get; set; }

        public Share3DPreviewUploadCompletedMetadata Share3DPreviewUploadCompletedMetadata { get; set; }


        /// <summary>
        /// Same rule applies here: ImportInfo is written only when it is not null.
        /// </summary>
        [XmlIgnore]
        public bool ImportInfoSpecified => ImportInfo != null;

        [XmlAttribute]
        public bool IsResponse { get; set; } = false;

        /// <summary>
        /// Identifies the conversation or thread this transfer belongs to.
        /// A new message from Connector A uses its own auto-assigned <see cref="TransferMetadataBase.MessageId"/> as the new value.
        /// The next response from connector B should just use this value as its ThreadGUID.
        /// </summary>
        [XmlAttribute]
        public Guid ThreadGUID { get; set; }

        /// <summary>
        /// Specifies if the transfer is either a new message, or a response.
        /// If <see cref="ReturnInfo"/> is set, it will always be interpreted as a response.
        /// </summary>

        public override MessageDirection MessageDirection
        {
            get
            {
                // Undefined means no direction was set. The direction is then derived: ReturnInfo
                // or Share3DPreviewUploadCompletedMetadata present gives Response; otherwise it is
                // New.
                if (_messageDirection == MessageDirection.Undefined)
                {
                    //this needs to be responses
                    if (ReturnInfo != null || Share3DPreviewUploadCompletedMetadata != null)
                    {
                        return MessageDirection.Response;
                    }
                    return MessageDirection.New;
                }
                // A direction that was set explicitly is returned as is, whatever ReturnInfo
                // holds.
                return _messageDirection;
            }
            set
            {
                _messageDirection = value;
            }
        }

    }
}
