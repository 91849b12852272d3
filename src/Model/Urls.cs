/*
 * Data contract grouping a case's file, thumbnail, camera image and 3D viewer URLs; OrderInfo
 * falls back to the viewer URL here when its own is null.
 */
using System.Runtime.Serialization;

namespace zenvoRia.Common.Model
{
    [DataContract]
    public class Urls
    {
        /// <summary>
        /// Serialized as IDEFileUrl, which differs in letter case from the property name.
        /// </summary>
        [DataMember(Name = "IDEFileUrl")]
        public string IdeFileUrl { get; set; }

        [DataMember(Name = "ThumbnailsUrl")]
        public string ThumbnailsUrl { get; set; }

        [DataMember(Name = "IOCameraImagesUrl")]
        public string IOCameraImagesUrl { get; set; }

        [DataMember(Name = "GarnoTro3DViewerUrl")]
        public string GarnoTro3DViewerUrl { get; set; }
    }
}
