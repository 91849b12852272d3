/*
 * Reads and writes two nullable boolean flags in the registry through the base editor's GetBoolean
 * and SetBoolean helpers. The constructor sets MainKey to the zenvoRia key, so both flags are
 * stored below it.
 */
using DentalConfig;

namespace zenvoRia.Common
{
    public class RegistryEditorGarnoTro : RegistryEditorBase
    {
        private const string EnforceNotShowWizardKey = "EnforceNotShowWizard";

        private const string PairingViaWizardFinishedOnceKey = "PairingViaWizardFinishedOnce";

        public RegistryEditorGarnoTro()
        {
            MainKey = @"Software\DentalCAD\DentalDB\zenvoRia";
        }

        public bool? EnforceNotShowWizard
        {
            get => GetBoolean(EnforceNotShowWizardKey);
            set => SetBoolean(EnforceNotShowWizardKey, value);
        }

        public bool? PairingViaWizardFinishedOnce
        {
            get => GetBoolean(PairingViaWizardFinishedOnceKey);
            set => SetBoolean(PairingViaWizardFinishedOnceKey, value);
        }
    }
}
