/*
 * Integration tests for the connector launcher, the storage singleton and the mutex handler. Each
 * test points the configuration at its own temporary folders and kills any running connectors
 * before and after. The builder produces a launcher whose EnsureServiceProcessIsRunning starts the
 * connector at StandIn or reuses it, reporting the result through ZenvoRiaInfo. The storage tests
 * rely on one lock shared by all folders.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using DentalConfig;
using Xunit;
using zenvoRia.Model;

namespace zenvoRia.Common.Tests
{
    /// <summary>
    /// The launcher, the storage and the mutex as a caller joins them: the builder,
    /// ZenvoRiaStorage.Instance and the stand-in connector, which each test gives a settings folder
    /// of its own.
    /// </summary>
    public class LauncherTests : IDisposable
    {
        /// <summary>
        /// Expected location of the connector executable, beside the test binaries.
        /// </summary>
        private static readonly string StandIn = Path.Combine(AppContext.BaseDirectory, "connector", "zenvoRia");
        private readonly string _root = Path.Combine(Path.GetTempPath(), "zenvoRiaTests", Guid.NewGuid().ToString("N"));
        private readonly string _infoDir;

        public LauncherTests()
        {
            _infoDir = Path.Combine(_root, "info");
            var settingsDir = Path.Combine(_root, "settings");
            Directory.CreateDirectory(settingsDir);
            // The settings file points garnoTroConfigDir at _infoDir, the folder where the
            // launcher and storage read and write their info and config files.
            File.WriteAllText(Path.Combine(settingsDir, "defaultsettings-DentalShare.xml"),
                $"<DentalShareSettings><garnoTroConfigDir>{_infoDir}</garnoTroConfigDir></DentalShareSettings>");
            // The environment variable is process-wide, so every component that loads settings
            // through ConfigBase sees this folder.
            Environment.SetEnvironmentVariable(ConfigBase.ConfigDirVariable, settingsDir);
            // Connectors left over from an earlier run would be reused or counted by the
            // assertions, so all of them are killed first.
            KillConnectors();
        }

        public void Dispose()
        {
            KillConnectors();
            Directory.Delete(_root, true);
        }

        private static void KillConnectors()
        {
            foreach (var instance in ZenvoRiaLauncher.GetZenvoRiaInstancesCurrentlyRunning())
            {
                instance.Process.Kill();
                // Waiting for exit keeps the next instance count from still seeing a dying
                // process.
                instance.Process.WaitForExit();
            }
        }

        /// <summary>
        /// Every builder setting is filled in. Trust checking is off by default because only the
        /// refusal test expects it to reject the executable.
        /// </summary>
        private ZenvoRiaLauncher Launcher(string executable = null, string configDir = null, bool checkTrusted = false)
        {
            return new ZenvoRiaLauncherBuilder()
                .FromExecutable(executable ?? StandIn)
                .SetConfigDirectory(configDir ?? _infoDir)
                .SetLanguageId("de")
                .SetLicenseeMetadata(new DentalDBMetadata())
                .SetTrace("test")
                .SetCheckIsTrustedAssemblyFile(checkTrusted)
                .SetConnectorStorage(ZenvoRiaStorage.Instance)
                .Build();
        }

        private static ZenvoRiaInfo Ensure(ZenvoRiaLauncher launcher, int seconds = 30)
        {
            // The deadline is an absolute UTC time. The info comes back through the out parameter,
            // and may be null, as the named-pipe test shows.
            launcher.EnsureServiceProcessIsRunning(DateTime.UtcNow.AddSeconds(seconds), out var info);
            return info;
        }

        private Process StartCopyFromAnotherPath()
        {
            var otherDir = Path.Combine(_root, "other");
            Directory.CreateDirectory(otherDir);
            foreach (var file in Directory.GetFiles(Path.GetDirectoryName(StandIn)))
            {
                File.Copy(file, Path.Combine(otherDir, Path.GetFileName(file)), true);
            }
            // The same executable started from a different path, for the tests that expect
            // instances outside StandIn to be killed.
            return Process.Start(new ProcessStartInfo(Path.Combine(otherDir, "zenvoRia")) { RedirectStandardInput = true });
        }

        [Fact]
        public void StartsTheConnectorWhenNoneRunsAndReusesItAfterwards()
        {
            var info = Ensure(Launcher());

            var running = Assert.Single(ZenvoRiaLauncher.GetZenvoRiaInstancesCurrentlyRunning());
            Assert.Equal(running.ProcessId, info.ProcessId);
            Assert.Equal(StandIn, info.ProcessPath);
            // With no desired binding in the config, the connector reports NetTcp.
            Assert.Equal(GarnoTroBindingType.NetTcp, info.BindingType);

            // A second launcher finds the running process and returns its id instead of starting
            // another.
            var again = Ensure(Launcher());

            Assert.Equal(info.ProcessId, again.ProcessId);
            Assert.Single(ZenvoRiaLauncher.GetZenvoRiaInstancesCurrentlyRunning());
        }

        [Fact]
        public void KillsAnInstanceFromAnotherPath()
        {
            using var other = StartCopyFromAnotherPath();

            var info = Ensure(Launcher());

            // Ensuring the StandIn connector kills the copy from the other path.
            Assert.True(other.WaitForExit(5000));
            Assert.NotEqual(other.Id, info.ProcessId);
            Assert.Equal(StandIn, Assert.Single(ZenvoRiaLauncher.GetZenvoRiaInstancesCurrentlyRunning()).Path);

            using var another = StartCopyFromAnotherPath();
            // CleanUpOtherInstances returns true here and kills only the foreign copy; the
            // original process keeps running.
            Assert.True(Launcher().CleanUpOtherInstances());
            Assert.True(another.WaitForExit(5000));
            Assert.Equal(info.ProcessId, Assert.Single(ZenvoRiaLauncher.GetZenvoRiaInstancesCurrentlyRunning()).ProcessId);
        }

        [Fact]
        public void RefusesAMissingOrUntrustedExecutable()
        {
            // A missing executable throws FileNotFoundException.
            Assert.Throws<FileNotFoundException>(() => Ensure(Launcher(Path.Combine(_root, "zenvoRia"))));

            // With trust checking on, the executable is refused with UnauthorizedAccessException,
            // and no connector process is left running.
            Assert.Throws<UnauthorizedAccessException>(() => Ensure(Launcher(checkTrusted: true), 1));
            Assert.Empty(ZenvoRiaLauncher.GetZenvoRiaInstancesCurrentlyRunning());
        }

        [Fact]
        public void NamedPipesReturnAtOnceAndAMissedDeadlineGivesNull()
        {
            // Asks for named pipes in the local config before the launcher reads it.
            ZenvoRiaStorage.Instance.WriteLocalConnectorConfigAsync(new ZenvoRiaConfig { DesiredBindingType = GarnoTroBindingType.NetNamedPipe }, _infoDir).Wait();

            // With pipes the call returns at once even with a zero-second deadline. The info has
            // no process id, path or port.
            var pipes = Ensure(Launcher(), 0);

            Assert.Equal(GarnoTroBindingType.NetNamedPipe, pipes.BindingType);
            Assert.Equal((null, null, null), (pipes.ProcessId, pipes.ProcessPath, pipes.ServicePort));

            // A config folder that holds nothing and a 1-second deadline give null instead of an
            // exception.
            Assert.Null(Ensure(Launcher(configDir: Path.Combine(_root, "elsewhere")), 1));
        }

        [Fact]
        public void StorageReadsBackWhatItWrote()
        {
            var storage = ZenvoRiaStorage.Instance;
            // No info file yet, so the read fails. LoadOrCreateLocalConfig then supplies a config
            // whose NetTcpPort is 0.
            Assert.False(storage.TryReadLocalConnectorInfo(_infoDir, out _));
            Assert.Equal(0, storage.LoadOrCreateLocalConfig(_infoDir).NetTcpPort);

            storage.WriteLocalConnectorInfoAsync(new ZenvoRiaInfo { ProcessId = 42, ServicePort = 8001, BindingType = GarnoTroBindingType.NetTcp }, _infoDir).Wait();
            storage.WriteLocalConnectorConfigAsync(new ZenvoRiaConfig { NetTcpPort = 9001 }, _infoDir).Wait();

            Assert.True(storage.TryReadLocalConnectorInfo(_infoDir, out var info));
            Assert.Equal((42, 8001, GarnoTroBindingType.NetTcp), (info.ProcessId, info.ServicePort, info.BindingType));
            // The static ZenvoRiaConfig loader reads the same file the storage wrote, and
            // DesiredBindingType stays null when it was never set.
            Assert.Equal(9001, ZenvoRiaConfig.LoadOrCreateLocalConfig(_infoDir).NetTcpPort);
            Assert.Null(ZenvoRiaConfig.LoadOrCreateLocalConfig(_infoDir).DesiredBindingType);
        }

        [Fact]
        public void AFailedWaitForTheStorageLockLeavesItWithItsHolder()
        {
            var storage = ZenvoRiaStorage.Instance;
            storage.WriteLocalConnectorInfoAsync(new ZenvoRiaInfo { ProcessId = 42 }, _infoDir).Wait();
            // A FIFO as the info file: a read of it holds the lock until something writes to it.
            var heldDir = Path.Combine(_root, "held");
            Directory.CreateDirectory(heldDir);
            // zenvoria.info is the info file name; zenvoria.config below is the config file name.
            var fifo = Path.Combine(heldDir, "zenvoria.info");
            Process.Start("mkfifo", new[] { fifo }).WaitForExit();
            ZenvoRiaInfo heldInfo = null;
            // The holder's open of the FIFO blocks until a writer appears, and it keeps the
            // storage lock the whole time. heldInfo is filled on that task.
            var holder = Task.Run(() => storage.TryReadLocalConnectorInfo(heldDir, out heldInfo));
            // Gives the holder time to take the lock before the other calls compete for it.
            Thread.Sleep(1000);
            try
            {
                // A missing file, a read that times out and a write that times out each leave the
                // lock with its holder.
                Assert.False(storage.TryReadLocalConnectorInfo(Path.Combine(_root, "missing"), out _));
                // Fails although this folder's info file exists: the lock is shared across
                // folders, and the wait for it times out.
                Assert.False(storage.TryReadLocalConnectorInfo(_infoDir, out _));
                // The timed-out write completes without throwing and leaves no config file behind.
                storage.WriteLocalConnectorConfigAsync(new ZenvoRiaConfig(), _infoDir).Wait();
                Assert.False(File.Exists(Path.Combine(_infoDir, "zenvoria.config")));
                Assert.False(storage.TryReadLocalConnectorInfo(_infoDir, out _));
            }
            finally
            {
                // A shell writes it, as a writer of .NET's own would take a file lock of its own.
                Process.Start("sh", new[] { "-c", "echo '{\"ProcessId\":7}' > \"$0\"", fifo }).WaitForExit();
            }

            // Once the shell has written to the FIFO, the holder finishes its read with the
            // written id, 7.
            Assert.True(holder.Result);
            Assert.Equal(7, heldInfo.ProcessId);
            // The lock is free again, so the earlier info with id 42 can be read.
            Assert.True(storage.TryReadLocalConnectorInfo(_infoDir, out var info));
            Assert.Equal(42, info.ProcessId);
        }

        [Fact]
        public void AHeldMutexIsRefusedToAnotherUntilReleased()
        {
            var name = "zenvoRia.Tests." + Guid.NewGuid().ToString("N");
            // Another caller's handle on the name keeps the mutex alive, so closing a handle alone
            // doesn't give up its ownership.
            using var opened = new Mutex(false, name);
            Mutex held = null;
            // GetMutex returns true when it takes ownership and stores the handle in the ref
            // argument.
            Assert.True(GarnoTroMutexHandler.GetMutex(name, ref held));

            // Mutex ownership belongs to a thread, so taking and releasing happen on one fresh
            // thread. The result shows whether the name was free.
            bool TakeOnAnotherThread()
            {
                var taken = false;
                var thread = new Thread(() =>
                {
                    Mutex other = null;
                    taken = GarnoTroMutexHandler.GetMutex(name, ref other);
                    GarnoTroMutexHandler.ReleaseMutex(ref other);
                });
                thread.Start();
                thread.Join();
                return taken;
            }

            // The launcher's retry: refused once, it takes the mutex on the same reference after the
            // first holder's release and releases it while its thread lives on.
            bool refusedTake = true, retriedTake = false;
            var refused = new ManualResetEventSlim();
            var released = new ManualResetEventSlim();
            var retried = new ManualResetEventSlim();
            var finished = new ManualResetEventSlim();
            // The retrier first gets false while the main thread holds the mutex. After the
            // release it takes the mutex on the same reference, then releases it. It stays alive
            // until finished, so the later take cannot have succeeded just because an owning
            // thread exited.
            var retrier = new Thread(() =>
            {
                Mutex mutex = null;
                refusedTake = GarnoTroMutexHandler.GetMutex(name, ref mutex);
                refused.Set();
                released.Wait();
                retriedTake = GarnoTroMutexHandler.GetMutex(name, ref mutex);
                GarnoTroMutexHandler.ReleaseMutex(ref mutex);
                retried.Set();
                finished.Wait();
            }) { IsBackground = true };
            retrier.Start();
            refused.Wait();
            // ReleaseMutex also sets the reference to null, which the final assertion checks.
            GarnoTroMutexHandler.ReleaseMutex(ref held);
            released.Set();
            retried.Wait();
            // Succeeds only if the retrier's release actually gave up ownership.
            var takenAfter = TakeOnAnotherThread();
            finished.Set();
            retrier.Join();

            Assert.Null(held);
            Assert.Equal((false, true, true), (refusedTake, retriedTake, takenAfter));
        }
    }
}
