// Stand-in for the zenvoRia connector program, which is outside this library. It does only what
// the library expects of the connector: it reads the licensee metadata that the launcher writes to
// its standard input, writes its service info with ZenvoRiaStorage.Instance into its configured
// directory (the DentalShare settings' garnoTroConfigDir), then runs until it is killed. It serves
// no endpoint.
using System;
using System.Diagnostics;
using System.Threading;
using System.Xml.Serialization;
using zenvoRia.Common;
using zenvoRia.Model;

if (Console.IsInputRedirected)
{
    try
    {
        new XmlSerializer(typeof(DentalDBMetadata)).Deserialize(Console.OpenStandardInput());
    }
    catch (InvalidOperationException e)
    {
        Console.Error.WriteLine("zenvoRia: no licensee metadata on standard input: " + e.Message);
    }
}

var config = ZenvoRiaStorage.Instance.LoadOrCreateLocalConfig();
await ZenvoRiaStorage.Instance.WriteLocalConnectorInfoAsync(new ZenvoRiaInfo
{
    ProcessId = Environment.ProcessId,
    ProcessName = Process.GetCurrentProcess().ProcessName,
    ProcessPath = Environment.ProcessPath,
    ServicePort = config.NetTcpPort,
    BindingType = config.EffectiveBindingType
});

Thread.Sleep(Timeout.Infinite);
