/*
 * Looks up operation invokers that the library registered under string keys and runs them against
 * a local IZenvoRia implementation. This shows how each key maps to a method and how inputs,
 * return values and output arrays pass through CoreWCF's IOperationInvoker.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using CoreWCF.Dispatcher;
using Xunit;
using zenvoRia.Common.Model;
using zenvoRia.Model;

namespace zenvoRia.Common.Tests
{
    /// <summary>
    /// The invokers that the library registers when it loads, invoked on a service of the test's own.
    /// </summary>
    public class DispatcherTests
    {
        /// <summary>
        /// ReturnCase records its arguments so the test can see what the invoker passed.
        /// UpdateWebPortalUser returns true only for null, so a null argument can be confirmed to
        /// get through.
        /// </summary>
        private sealed class Service : IZenvoRia
        {
            public List<object> Calls { get; } = new List<object>();
            public bool OpenInGarnoTroCom(string caseId) => true;
            public bool ReturnCase(string caseId, string reason, string notes) { Calls.Add((caseId, reason, notes)); return true; }
            public bool IsAlive() => true;
            public List<string> GetReturnReasons() => new List<string> { "damaged" };
            public UpdateCaseStateResponse UpdateCaseStatus(int orderId, string caseStatus) => new UpdateCaseStateResponse { CaseStateMessageId = orderId + ":" + caseStatus };
            public bool UpdateWebPortalUser(WebPortalUser metadata) => metadata == null;

            public async Task<CaseStateHistory> GetCaseStateHistory(int orderId)
            {
                // The delay makes the method finish asynchronously, so the invoker has to await
                // the task rather than read a completed result.
                await Task.Delay(50);
                return new CaseStateHistory { States = { new CaseStateUpdate { CaseState = "state of " + orderId } } };
            }

            public ConnectorFeatures GetConnectorFeatureInfo() => new ConnectorFeatures();
        }

        private static IOperationInvoker Invoker(string key)
        {
            // Forces the module initializer of IZenvoRia's assembly to run, because that is where
            // the invokers are registered. Without it the lookup could fail if nothing else had
            // loaded the module yet.
            RuntimeHelpers.RunModuleConstructor(typeof(IZenvoRia).Module.ModuleHandle);
            // A key is the full interface name, the method name and the parameter list in C#
            // keyword spelling, for example "ReturnCase(string, string, string)".
            Assert.True(DispatchOperationRuntimeHelpers.TryGetOperationInvoker("zenvoRia.Common.IZenvoRia." + key, out var invoker), key);
            return invoker;
        }

        [Fact]
        public async Task RegisteredInvokersCallTheService()
        {
            var service = new Service();

            var returnCase = Invoker("ReturnCase(string, string, string)");
            // AllocateInputs returns an array sized to the parameters. Slot 1 is left unset here,
            // so the service receives null for reason.
            var inputs = returnCase.AllocateInputs();
            inputs[0] = "case-1";
            inputs[2] = "notes";
            var (returned, outputs) = await returnCase.InvokeAsync(service, inputs);
            Assert.Equal(true, returned);
            // The method has no out parameters, so the outputs array is empty.
            Assert.Empty(outputs);
            Assert.Equal(("case-1", (string)null, "notes"), Assert.Single(service.Calls));

            // A null in the int slot reaches the service as 0, so the message id is built as "0" +
            // ":" + "Shipped" = "0:Shipped".
            var (status, _) = await Invoker("UpdateCaseStatus(int, string)").InvokeAsync(service, new object[] { null, "Shipped" });
            Assert.Equal("0:Shipped", ((UpdateCaseStateResponse)status).CaseStateMessageId);

            var (history, _) = await Invoker("GetCaseStateHistory(int)").InvokeAsync(service, new object[] { 7 });
            Assert.Equal("state of 7", Assert.Single(((CaseStateHistory)history).States).CaseState);

            // Item1 of the returned tuple is the method's return value; the null argument makes
            // the service return true.
            Assert.Equal(true, (await Invoker("UpdateWebPortalUser(zenvoRia.Model.WebPortalUser)").InvokeAsync(service, new object[] { null })).Item1);
            Assert.Empty(Invoker("IsAlive()").AllocateInputs());
            foreach (var key in new[] { "OpenInGarnoTroCom(string)", "GetReturnReasons()", "GetConnectorFeatureInfo()" })
            {
                Assert.NotNull(Invoker(key));
            }
        }
    }
}
