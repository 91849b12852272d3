/*
 * Data contract for one order, serialized member by member under names that match its properties.
 * It implements ICaseInfo and adds order, doctor, due date, case type and status fields of its
 * own. The 3D viewer URL may come from a top-level field or from the nested Urls object, and
 * GetGarnoTro3DViewerUrl resolves between the two. FromICaseInfo turns any ICaseInfo into an
 * OrderInfo.
 */
using System;
using System.Runtime.Serialization;

namespace zenvoRia.Common.Model
{
    [DataContract]
    public class OrderInfo : ICaseInfo
    {
        [DataMember(Name = "OrderId")]
        public string OrderId { get; set; }

        [DataMember(Name = "DoctorId")]
        public string DoctorId { get; set; }

        [DataMember(Name = "CompanyId")]
        public string CompanyId { get; set; }

        [DataMember(Name = "PatientId")]
        public string PatientId { get; set; }

        [DataMember(Name = "OrderCode")]
        public string OrderCode { get; set; }

        [DataMember(Name = "ScanDate")]
        public string ScanDate { get; set; }

        [DataMember(Name = "DueDate")]
        public string DueDate { get; set; }

        [DataMember(Name = "PatientName")]
        public string PatientName { get; set; }

        [DataMember(Name = "PatientChartNumber")]
        public string PatientChartNumber { get; set; }

        [DataMember(Name = "CompanyName")]
        public string CompanyName { get; set; }

        [DataMember(Name = "DoctorName")]
        public string DoctorName { get; set; }

        [DataMember(Name = "DoctorLicenseNumber")]
        public string DoctorLicenseNumber { get; set; }

        [DataMember(Name = "RxId")]
        public Guid RxId { get; set; }

        [DataMember(Name = "Urls")]
        public Urls Urls { get; set; }

        [DataMember(Name = "GarnoTro3DViewerUrl")]
        public string GarnoTro3DViewerUrl { get; set; }

        [DataMember(Name = "CaseType")]
        public string CaseType { get; set; }

        [DataMember(Name = "Status")]
        public string Status { get; set; }

        /// <summary>
        /// Prefers the top-level URL and falls back to the nested one. For example, with
        /// GarnoTro3DViewerUrl null and Urls.GarnoTro3DViewerUrl set, it returns the nested value;
        /// if both are null, or Urls is null, it returns null.
        /// </summary>
        public string GetGarnoTro3DViewerUrl()
        {
            return GarnoTro3DViewerUrl ?? Urls?.GarnoTro3DViewerUrl;
        }

        /// <summary>
        /// Copies only the ICaseInfo members. DoctorId, OrderCode, DueDate, PatientChartNumber,
        /// DoctorLicenseNumber, CaseType and Status stay null. A null caseInfo throws a
        /// NullReferenceException on the first member access.
        /// </summary>
        public static OrderInfo FromICaseInfo(ICaseInfo caseInfo)
        {
            // Urls is rebuilt as a new object, so the result does not share it with the source.
            // The top-level viewer URL is copied as stored rather than through
            // GetGarnoTro3DViewerUrl, so the fallback behaves the same on the copy.
            return new OrderInfo
            {
                OrderId = caseInfo.OrderId,
                CompanyId = caseInfo.CompanyId,
                CompanyName = caseInfo.CompanyName,
                ScanDate = caseInfo.ScanDate,
                PatientId = caseInfo.PatientId,
                PatientName = caseInfo.PatientName,
                DoctorName = caseInfo.DoctorName,
                RxId = caseInfo.RxId,
                GarnoTro3DViewerUrl = caseInfo.GarnoTro3DViewerUrl,
                Urls = caseInfo.Urls != null ? new Urls
                {
                    IdeFileUrl = caseInfo.Urls.IdeFileUrl,
                    ThumbnailsUrl = caseInfo.Urls.ThumbnailsUrl,
                    GarnoTro3DViewerUrl = caseInfo.Urls.GarnoTro3DViewerUrl,
                    IOCameraImagesUrl = caseInfo.Urls.IOCameraImagesUrl,
                } : null
            };
        }
    }
}
