/*
 * Builds transfer metadata records: a new conversation gets a fresh thread GUID and is marked as
 * going to the partner, while responses reuse the caller's thread GUID. Creation times come from
 * one shared helper that makes callers read the clock one at a time.
 */
using System;
using System.Threading;
using Welnodor.ThirdPartyConnector.Common.Model;
using zenvoRia.Common.Model;

namespace zenvoRia.Common
{
    public class GarnoTroTransferMetadataFactory
    {
        private static object _dateTimeLockObject = new object();
        public static GarnoTroTransferMetadata CreateConversation(CaseImportInfo importInfo)
        {
            return new GarnoTroTransferMetadata
            {
                IsResponse = false,
                CreationDateUtc = GetDateTimeUtc(),
                ThreadGUID = Guid.NewGuid(),
                ImportInfo = importInfo,
                MessageDirection = MessageDirection.ToPartner
            };
        }

        public static GarnoTroTransferMetadata CreateResponse(Guid threadGuid)
        {
            return new GarnoTroTransferMetadata
            {
                IsResponse = true,
                ThreadGUID = threadGuid,
                CreationDateUtc = GetDateTimeUtc()
            };
        }

        /// <summary>
        /// The creation time is the message's own time, not the clock, so csmi must not be null or
        /// reading CaseStateMessageTime throws.
        /// </summary>
        public static GarnoTroTransferMetadata CreateCaseStateMessageResponse(Guid threadGuid, CaseStateMessageInfo csmi)
        {
            return new GarnoTroTransferMetadata
            {
                IsResponse = true,
                ThreadGUID = threadGuid,
                CaseStateMessageInfo = csmi,
                CreationDateUtc = csmi.CaseStateMessageTime,
            };
        }

        private static DateTime GetDateTimeUtc()
        {
            var time = DateTime.MinValue;

            // The lock plus the 2 ms sleep means concurrent callers read the clock one after
            // another, each read at least 2 ms of real time after the previous one.
            lock (_dateTimeLockObject)
            {
                Thread.Sleep(2);
                time = DateTime.UtcNow;
            }

            return time;
        }
    }
}
