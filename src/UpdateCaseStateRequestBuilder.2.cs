using System;
using System.Collections.Generic;
using zenvoRia.Common.Model;

namespace zenvoRia.Common
{
    /// <summary>
    /// Builds a case-state update request with a fresh message id for each builder instance.
    /// </summary>
    public class UpdateCaseStateRequestBuilder
    {
        private string _caseStateMessageId;
        private List<CaseStateAsset> _relatedAssets;

        /// <summary>
        /// The id is fixed per builder, so repeated Build calls reuse the same message id.
        /// </summary>
        public UpdateCaseStateRequestBuilder()
        {
            _caseStateMessageId = Guid.NewGuid().ToString();
        }

        /// <param name="relatedAssetId">Revision</param>
        public UpdateCaseStateRequestBuilder WithRelatedAsset(string relatedAssetId)
        {
            if (string.IsNullOrWhiteSpace(relatedAssetId))
            {
                return this;
            }

            if (_relatedAssets == null)
            {
                _relatedAssets = new List<CaseStateAsset>();
            }

            var caseStateAsset = new CaseStateAsset
            {
                Revision = relatedAssetId
            };
            _relatedAssets.Add(caseStateAsset);

            return this;
        }

        public UpdateCaseStateRequest Build()
        {
            // The list is passed on directly, so assets added after Build also show up in the
            // returned request.
            return new UpdateCaseStateRequest
            {
                CaseStateMessageId = _caseStateMessageId,
                RelatedAssets = _relatedAssets
            };
        }
    }
}
