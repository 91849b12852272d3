// Stand-in for the part of CoreWCF (not served) that the generated dispatcher uses: the operation
// invoker interface, and the registry in which invokers are kept by key for the service host to
// look up.
using System.Collections.Concurrent;
using System.Threading.Tasks;

namespace CoreWCF.Dispatcher
{
    public interface IOperationInvoker
    {
        object[] AllocateInputs();

        ValueTask<(object, object[] outputs)> InvokeAsync(object instance, object[] inputs);
    }

    public static class DispatchOperationRuntimeHelpers
    {
        private static readonly ConcurrentDictionary<string, IOperationInvoker> _invokers = new ConcurrentDictionary<string, IOperationInvoker>();

        public static void RegisterOperationInvoker(string key, IOperationInvoker invoker)
        {
            _invokers[key] = invoker;
        }

        public static bool TryGetOperationInvoker(string key, out IOperationInvoker invoker)
        {
            return _invokers.TryGetValue(key, out invoker);
        }
    }
}
