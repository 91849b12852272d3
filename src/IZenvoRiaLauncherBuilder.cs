using System;
using zenvoRia.Model;

namespace zenvoRia.Common
{
    /// <summary>
    /// Fluent builder: every setter returns the builder for chaining, and Build returns the
    /// concrete ZenvoRiaLauncher rather than the interface.
    /// </summary>
    public interface IZenvoRiaLauncherBuilder
    {
        IZenvoRiaLauncherBuilder FromExecutable(string executablePath);
        IZenvoRiaLauncherBuilder SetConfigDirectory(string configDir);
        IZenvoRiaLauncherBuilder SetLanguageId(string languageId);
        IZenvoRiaLauncherBuilder SetLicenseeMetadata(DentalDBMetadata licenseeMetadata);
        IZenvoRiaLauncherBuilder SetCheckIsTrustedAssemblyFile(bool checkIsTrustedAssemblyFile);
        IZenvoRiaLauncherBuilder SetTrace(string traceStr);
        IZenvoRiaLauncherBuilder SetReadConnectorInfoRetryPeriod(TimeSpan readConnectorInfoRetryPeriod);
        IZenvoRiaLauncherBuilder SetConnectorStorage(IConnectorStorage connectorStorage);
        ZenvoRiaLauncher Build();
    }
}
