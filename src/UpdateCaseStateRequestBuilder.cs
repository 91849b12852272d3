/*
 * Assembles an update-case-state request with a message id fixed once per builder and an optional
 * list of related assets. Blank asset ids are skipped and the list is created on the first real
 * one, so Build leaves RelatedAssets null when none were added. Build hands over the same list and
 * id each time, so later additions also appear in requests already built.
 */
using zenvoRia.Common.Model;
using System;
using System.Collections.Generic;

namespace zenvoRia.Common
{
    public class UpdateCaseStateRequestBuilder
    {
        private string _caseStateMessageId;
        private List<CaseStateAsset> _relatedAssets;

        public UpdateCaseStateRequestBuilder()
        {
            _caseStateMessageId = Guid.NewGuid().ToString();
        }

        public UpdateCaseStateRequestBuilder WithRelatedAsset(string relatedAssetId)
        {
            if (string.IsNullOrWhiteSpace(relatedAssetId))
            {
                return this;
            }

            if (_relatedAssets == null)
            {
                _relatedAssets = new();
            }

            // The asset id is stored as the asset's Revision, the only field set here.
            var asset = new CaseStateAsset
            {
                Revision = relatedAssetId
            };

            _relatedAssets.Add(asset);

            return this;
        }

        public UpdateCaseStateRequest Build()
        {
            return new UpdateCaseStateRequest
            {
                CaseStateMessageId = _caseStateMessageId,
                RelatedAssets = _relatedAssets
            };
        }
    }
}
