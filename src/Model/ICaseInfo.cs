/*
 * Read-only view of a case's order, company, patient, doctor and URL data. OrderInfo implements it
 * and can also be built from any instance of it.
 */
using System;

namespace zenvoRia.Common.Model
{
    public interface ICaseInfo
    {
        string OrderId { get; }
        string CompanyId { get; }
        string CompanyName { get; }
        string ScanDate { get; }
        string PatientId { get; }
        string PatientName { get; }
        string DoctorName { get; }
        Guid RxId { get; }
        string GarnoTro3DViewerUrl { get; }
        Urls Urls { get; }

        string GetGarnoTro3DViewerUrl();
    }
}
