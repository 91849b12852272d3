using zenvoRia.Common.Model;
using zenvoRia.Model;
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading.Tasks;

namespace zenvoRia.Common
{
    /// <summary>
    /// The contract namespace is part of the wire identity; changing it breaks existing clients.
    /// </summary>
    [ServiceContract(Namespace = "http://svc.garnotro.welnodor.com/")]
    public interface IZenvoRia
    {
        #region Connector Service Methods (GUI -> Service)

        /// <summary>
        /// Used to redirect to GarnoTroCom for a specific case. The Connector needs to be paired to the dentist.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(OpenOnGarnoTroFault))]
        bool OpenInGarnoTroCom(string caseId);

        /// <summary>
        /// Used to return a case. The Connector needs to be paired to the dentist.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(OperationForbiddenFault))]
        bool ReturnCase(string caseId, string reason, string notes);

        /// <summary>
        /// Simple heartbeat functionality for Controller app
        /// </summary>
        [OperationContract]
        bool IsAlive();

        /// <summary>
        /// Returns a list of all return reasons.
        /// We decided to move away from string codes and returning localized names instead.
        /// </summary>
        [OperationContract]
        List<string> GetReturnReasons();

        /// <summary>
        /// Sends a request to update a case status for a specific order.
        /// </summary>
        [OperationContract]
        UpdateCaseStateResponse UpdateCaseStatus(int orderId, string caseStatus);

        /// <summary>
        /// Updates the WebPortalUser and notify's Welnodor
        /// </summary>
        [OperationContract]
        bool UpdateWebPortalUser(WebPortalUser metadata);

        /// <summary>
        /// Gets a case state history
        /// </summary>
        [OperationContract]
        Task<CaseStateHistory> GetCaseStateHistory(int orderId);

        /// <summary>
        /// Gets the connector feature info
        /// </summary>
        [OperationContract]
        ConnectorFeatures GetConnectorFeatureInfo();


        #endregion
    }
}
