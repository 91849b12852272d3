using DentalConfig;

namespace zenvoRia.Common
{
    /// <summary>
    /// Registry flags for the pairing wizard under the key set in the constructor.
    /// </summary>
    public class RegistryEditorGarnoTro : RegistryEditorBase
    {
        private const string EnforceNotShowWizardKey = "EnforceNotShowWizard";
        private const string PairingViaWizardFinishedOnceKey = "PairingViaWizardFinishedOnce";

        public RegistryEditorGarnoTro()
        {
            MainKey = @"Software\DentalCAD\DentalDB\zenvoRia";
        }

        /// <summary>
        /// Null means the value is not set in the registry.
        /// </summary>
        public bool? EnforceNotShowWizard
        {
            get { return GetBoolean(EnforceNotShowWizardKey); }
            set { SetBoolean(EnforceNotShowWizardKey, value); }
        }

        public bool? PairingViaWizardFinishedOnce
        {
            get { return GetBoolean(PairingViaWizardFinishedOnceKey); }
            set { SetBoolean(PairingViaWizardFinishedOnceKey, value); }
        }
    }
}
