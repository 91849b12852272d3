// Stand-in for the zenvoRia connector program, which is outside this library. It does only what
// the library expects of the connector: it writes its service info with ZenvoRiaStorage.Instance
// into its configured directory (the DentalShare settings' garnoTroConfigDir), then reads the
// licensee metadata that the launcher writes to its standard input and runs until it is killed. It
// serves no endpoint.
using System;
using System.Diagnostics;
using System.Threading;
using System.Xml.Serialization;
using zenvoRia.Common;
using zenvoRia.Model;

var config = ZenvoRiaStorage.Instance.LoadOrCreateLocalConfig();
var info = new ZenvoRiaInfo
{
    ProcessId = Environment.ProcessId,
    ProcessName = Process.GetCurrentProcess().ProcessName,
    ProcessPath = Environment.ProcessPath,
    ServicePort = config.NetTcpPort,
    BindingType = config.EffectiveBindingType
};
// Off Windows the storage lock holds only within a process, so a write fails at once while a
// launcher reads an older info file. The stand-in writes until it reads its own info back.
do
{
    await ZenvoRiaStorage.Instance.WriteLocalConnectorInfoAsync(info);
}
while (!ZenvoRiaStorage.Instance.TryReadLocalConnectorInfo(null, out var written) || written.ProcessId != info.ProcessId);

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

Thread.Sleep(Timeout.Infinite);
