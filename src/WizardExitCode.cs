/*
 * Outcomes a wizard can exit with; Default, at zero, is the enum default.
 */
namespace zenvoRia.Common
{
    public enum WizardExitCode
    {
        Default,
        DontAskAgain,
        PairingSucceeded
    }
}
