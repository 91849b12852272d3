using zenvoRia.Common.Model;
using zenvoRia.Model;
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading.Tasks;

namespace zenvoRia.Common
{
    /// <summary>
    /// The namespace is part of the contract; client and service must use the same one.
    /// </summary>
    [ServiceContract(Namespace = "http://svc.garnotro.welnodor.com/")]
    public interface IZenvoRia
    {
        /// <summary>
        /// Failures reach clients as the declared fault types, not as a false return.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(OpenOnGarnoTroFault))]
        Boolean OpenInGarnoTroCom(string caseId);

        [OperationContract]
        [FaultContract(typeof(OperationForbiddenFault))]
        bool ReturnCase(string caseId, string reason, string notes);

        [OperationContract]
        bool IsAlive();

        [OperationContract]
        List<string> GetReturnReasons();

        [OperationContract]
        UpdateCaseStateResponse UpdateCaseStatus(int orderId, string caseStatus);

        [OperationContract]
        bool UpdateWebPortalUser(WebPortalUser metadata);

        /// <summary>
        /// Task-returning operations are still one WCF operation; the contract name does not get an
        /// Async suffix.
        /// </summary>
        [OperationContract]
        Task<CaseStateHistory> GetCaseStateHistory(int orderId);

        [OperationContract]
        ConnectorFeatures GetConnectorFeatureInfo();
    }

    public enum GarnoTroBindingType
    {
        NetTcp,
        NetNamedPipe
    };


    public enum GarnoTroEndpointType
    {
        Base,
        ZenvoRia,
        Share3DPreview
    }

    /// <summary>
    /// The numeric values are set explicitly, so they stay stable if members are reordered.
    /// </summary>
    public enum WizardExitCode
    {
        Default = 0,
        DontAskAgain = 1,
        PairingSucceeded = 2
    }

    public enum ConnectorMode
    {
        Lab = 0,
        Chairside = 1
    }
}
