// Launches the connector through ZenvoRiaLauncherBuilder and ZenvoRiaStorage.Instance, then prints
// the service info that it got back and the client address built from it.
// Usage: LaunchConnector <path of the zenvoRia executable>
using System;
using System.Diagnostics;
using System.IO;
using DentalConfig;
using zenvoRia.Common;
using zenvoRia.Model;

if (args.Length != 1)
{
    Console.Error.WriteLine("Usage: LaunchConnector <path of the zenvoRia executable>");
    return 1;
}

// A new machine has no DentalShare settings: the example writes its own, and names their folder
// for itself and for the connector that it starts, before ZenvoRiaStorage reads them.
var settingsDir = Path.Combine(Path.GetTempPath(), "LaunchConnector");
Directory.CreateDirectory(settingsDir);
File.WriteAllText(Path.Combine(settingsDir, "defaultsettings-DentalShare.xml"),
    $"<DentalShareSettings><garnoTroConfigDir>{Path.Combine(settingsDir, "connector")}</garnoTroConfigDir></DentalShareSettings>");
Environment.SetEnvironmentVariable(ConfigBase.ConfigDirVariable, settingsDir);

return Launch(Path.GetFullPath(args[0]));

static int Launch(string executablePath)
{
    var launcher = new ZenvoRiaLauncherBuilder()
        .FromExecutable(executablePath)
        .SetLanguageId("en")
        .SetLicenseeMetadata(new DentalDBMetadata())
        .SetTrace("LaunchConnector")
        // The stand-in connector is not signed, so the certificate check is turned off.
        .SetCheckIsTrustedAssemblyFile(false)
        .SetConnectorStorage(ZenvoRiaStorage.Instance)
        .Build();

    launcher.EnsureServiceProcessIsRunning(DateTime.UtcNow.AddSeconds(30), out var info);
    if (info == null)
    {
        Console.Error.WriteLine("The connector wrote no service info in time.");
        return 1;
    }

    Console.WriteLine($"Service info: process {info.ProcessId} ({info.ProcessName}) at {info.ProcessPath}, binding {info.BindingType}, port {info.ServicePort}");
    Console.WriteLine($"Client address: {ZenvoRiaConfig.CreateRemoteAddress(GarnoTroEndpointType.ZenvoRia, info: info).Uri}");

    // A real connector keeps running for other callers; the example ends the stand-in it started.
    Process.GetProcessById(info.ProcessId.Value).Kill();
    return 0;
}
