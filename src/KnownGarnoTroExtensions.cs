/*
 * Shared file-extension strings, each starting with a dot, ready to append to file names.
 */
namespace zenvoRia.Common
{
	public sealed class KnownGarnoTroExtensions
	{
		public static readonly string garnoTroMetaExtension = ".garnoTroMeta";
		public static readonly string CaseInfoMetaData = ".caseInfo";
		public static readonly string GarnoTroCaseStateMessageExtension = ".garnoTroCaseMessageInfo";
	}
}
