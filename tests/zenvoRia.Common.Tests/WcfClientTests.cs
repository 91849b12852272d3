/*
 * Checks the client binding and addresses that ZenvoRiaConfig builds from a config and an optional
 * ZenvoRiaInfo. The first test uses a bare loopback TCP listener in place of a service. A channel
 * calls IsAlive against it, and the test checks that the client's bytes carry the expected net.tcp
 * endpoint address before the call fails. The second test pins the precedence rules: the info's
 * binding type and port win over the config's, and the config's port is the fallback. It also pins
 * binding names, security mode and message size limits.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Text;
using System.Threading.Tasks;
using Xunit;

namespace zenvoRia.Common.Tests
{
    /// <summary>
    /// The client binding and address that ZenvoRiaConfig builds for a connector endpoint.
    /// </summary>
    public class WcfClientTests
    {
        [Fact]
        public async Task ATcpClientReachesTheConfiguredPortAndNamesTheEndpoint()
        {
            // Port 0 lets the OS pick a free port, which is read back on the next lines, so the
            // test never collides with another listener.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            var config = new ZenvoRiaConfig { NetTcpPort = port, DesiredBindingType = GarnoTroBindingType.NetTcp };

            var factory = new ChannelFactory<IZenvoRia>(
                ZenvoRiaConfig.CreateBinding(GarnoTroEndpointType.ZenvoRia, config),
                ZenvoRiaConfig.CreateRemoteAddress(GarnoTroEndpointType.ZenvoRia, config));
            // IsAlive blocks waiting for a reply the raw listener never sends, so it runs on a
            // worker thread while the test reads what the client wrote.
            var call = Task.Run(() => factory.CreateChannel().IsAlive());

            using (var server = await listener.AcceptTcpClientAsync().WaitAsync(TimeSpan.FromSeconds(10)))
            {
                var buffer = new byte[1024];
                var received = new StringBuilder();
                var expected = $"net.tcp://localhost:{port}/ZenvoRia/Transfer";
                // The address can arrive split across reads, so the bytes pile up until the whole
                // string appears. A zero count means the client closed first, which fails the test
                // instead of looping forever.
                while (!received.ToString().Contains(expected))
                {
                    var count = await server.GetStream().ReadAsync(buffer).AsTask().WaitAsync(TimeSpan.FromSeconds(10));
                    Assert.NotEqual(0, count);
                    received.Append(Encoding.UTF8.GetString(buffer, 0, count));
                }
            }

            // Disposing the server socket without answering must surface a CommunicationException;
            // the timeout keeps a hung call from stalling the run.
            await Assert.ThrowsAnyAsync<CommunicationException>(() => call.WaitAsync(TimeSpan.FromSeconds(30)));
            factory.Abort();
            listener.Stop();
        }

        [Fact]
        public void BindingTypePortNameAndPathFollowTheirPrecedence()
        {
            var tcpConfig = new ZenvoRiaConfig { NetTcpPort = 9000, DesiredBindingType = GarnoTroBindingType.NetTcp };
            var pipeInfo = new ZenvoRiaInfo { BindingType = GarnoTroBindingType.NetNamedPipe, ServicePort = 7000 };

            // The info's binding type wins over the config's, and a pipe address has no port.
            Assert.Equal(new Uri("net.pipe://localhost/ZenvoRia/Share3DPreview"), ZenvoRiaConfig.CreateServiceAddress(GarnoTroEndpointType.Share3DPreview, tcpConfig, pipeInfo));
            var pipeBinding = Assert.IsType<NetNamedPipeBinding>(ZenvoRiaConfig.CreateBinding(GarnoTroEndpointType.ZenvoRia, tcpConfig, pipeInfo));
            Assert.Equal("FileTransferNetNamedPipeBinding", pipeBinding.Name);

            // The info's port wins over the config's, even over a fresh config's port 0; the
            // config's port serves when the info has none.
            var tcpInfo = new ZenvoRiaInfo { BindingType = GarnoTroBindingType.NetTcp, ServicePort = 7000 };
            Assert.Equal(new Uri("net.tcp://localhost:7000/ZenvoRia/Transfer"), ZenvoRiaConfig.CreateServiceAddress(GarnoTroEndpointType.ZenvoRia, tcpConfig, tcpInfo));
            // The Base endpoint ends at "/ZenvoRia/" with no suffix. Port 7000 comes from the info
            // even though the config holds 0.
            Assert.Equal(new Uri("net.tcp://localhost:7000/ZenvoRia/"), ZenvoRiaConfig.CreateServiceAddress(GarnoTroEndpointType.Base, new ZenvoRiaConfig { NetTcpPort = 0 }, tcpInfo));
            Assert.Equal(new Uri("net.tcp://localhost:9000/ZenvoRia/Transfer"), ZenvoRiaConfig.CreateServiceAddress(GarnoTroEndpointType.ZenvoRia, tcpConfig, new ZenvoRiaInfo { BindingType = GarnoTroBindingType.NetTcp }));

            var tcpBinding = Assert.IsType<NetTcpBinding>(ZenvoRiaConfig.CreateBinding(GarnoTroEndpointType.Share3DPreview, tcpConfig));
            Assert.Equal("Share3DPreviewUploadWrapperNetTcpBinding", tcpBinding.Name);
            Assert.Equal(SecurityMode.None, tcpBinding.Security.Mode);
            // 4194304 is 4 × 1024 × 1024 bytes, or 4 MiB.
            Assert.Equal(4194304, tcpBinding.MaxReceivedMessageSize);

            // Without info or a preferred type, the platform default applies.
            Assert.Equal(ZenvoRiaConfig.DefaultServiceBindingType, new ZenvoRiaConfig().EffectiveBindingType);
            Assert.Equal(GarnoTroBindingType.NetTcp, ZenvoRiaConfig.DefaultServiceBindingType);
            // The overload without config or info uses the default binding type, so its scheme is
            // net.tcp.
            Assert.Equal("net.tcp", ZenvoRiaConfig.CreateServiceAddress(GarnoTroEndpointType.ZenvoRia).Scheme);
        }
    }
}
