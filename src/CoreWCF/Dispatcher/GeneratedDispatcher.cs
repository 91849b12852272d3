/*
 * Adapts each IZenvoRia operation to CoreWCF's IOperationInvoker, with one sealed invoker class
 * per operation. AllocateInputs gives an array sized to the operation's parameter count.
 * InvokeAsync reads that array by position, casts the service instance to IZenvoRia, calls the
 * method and pairs the result with an empty outputs array, because no operation here has out
 * values. Each invoker registers one instance of itself under a text key naming the method and its
 * parameter types. The module initializer at the end makes all these registrations when the module
 * loads.
 */
using System;
using System.Threading.Tasks;

namespace CoreWCF.Dispatcher {
    /// <summary>
    /// Adapts a call to IZenvoRia.OpenInGarnoTroCom. It takes the single string from inputs,
    /// calls the service instance and returns its result with no out values.
    /// </summary>
    internal sealed class OpenInGarnoTroComInvoker : IOperationInvoker {
        public ValueTask<(object?, object?[]? outputs)> InvokeAsync(object instance, object?[] inputs) {
            // A null slot stays a null string. A slot that holds a value of another type fails
            // this cast with InvalidCastException.
            string? arg0 = inputs[0] == null ? default(string) : (string?)inputs[0];
            var result = ((global::zenvoRia.Common.IZenvoRia)instance).OpenInGarnoTroCom(arg0);
            // Returns the shared empty array, so nothing is allocated per call.
            object?[] outputs = AllocateOutputs();
            return new ValueTask<(object?, object?[]? outputs)>((result, outputs));
        }
        /// <summary>
        /// The slot count must match what InvokeAsync reads: one string at index 0.
        /// </summary>
        public object?[] AllocateInputs() => new object?[1];
        private object?[] AllocateOutputs() => Array.Empty<object?>();
        internal static void RegisterOperationInvoker() {
            // The key names the interface method and its parameter types. A new operation needs
            // its own invoker, a key in this form and a call in RegisterOperationInvokers.
            DispatchOperationRuntimeHelpers.RegisterOperationInvoker("zenvoRia.Common.IZenvoRia.OpenInGarnoTroCom(string)", new OpenInGarnoTroComInvoker());
        }
    }
    /// <summary>
    /// Maps inputs 0, 1 and 2, in that order, onto the three string parameters of ReturnCase. A
    /// null in any slot is passed on as null.
    /// </summary>
    internal sealed class ReturnCaseInvoker : IOperationInvoker {
        public ValueTask<(object?, object?[]? outputs)> InvokeAsync(object instance, object?[] inputs) {
            string? arg0 = inputs[0] == null ? default(string) : (string?)inputs[0];
            string? arg1 = inputs[1] == null ? default(string) : (string?)inputs[1];
            string? arg2 = inputs[2] == null ? default(string) : (string?)inputs[2];
            var result = ((global::zenvoRia.Common.IZenvoRia)instance).ReturnCase(arg0, arg1, arg2);
            object?[] outputs = AllocateOutputs();
            return new ValueTask<(object?, object?[]? outputs)>((result, outputs));
        }
        /// <summary>
        /// Three slots, so indexes 0 to 2 in InvokeAsync are always in range.
        /// </summary>
        public object?[] AllocateInputs() => new object?[3];
        private object?[] AllocateOutputs() => Array.Empty<object?>();
        internal static void RegisterOperationInvoker() {
            DispatchOperationRuntimeHelpers.RegisterOperationInvoker("zenvoRia.Common.IZenvoRia.ReturnCase(string, string, string)", new ReturnCaseInvoker());
        }
    }
    /// <summary>
    /// The operation takes no parameters, so the inputs array is never read.
    /// </summary>
    internal sealed class IsAliveInvoker : IOperationInvoker {
        public ValueTask<(object?, object?[]? outputs)> InvokeAsync(object instance, object?[] inputs) {
            var result = ((global::zenvoRia.Common.IZenvoRia)instance).IsAlive();
            object?[] outputs = AllocateOutputs();
            return new ValueTask<(object?, object?[]? outputs)>((result, outputs));
        }
        public object?[] AllocateInputs() => Array.Empty<object?>();
        private object?[] AllocateOutputs() => Array.Empty<object?>();
        internal static void RegisterOperationInvoker() {
            DispatchOperationRuntimeHelpers.RegisterOperationInvoker("zenvoRia.Common.IZenvoRia.IsAlive()", new IsAliveInvoker());
        }
    }
    /// <summary>
    /// Same shape as IsAliveInvoker: no parameters are read, and the method's result is returned as
    /// is.
    /// </summary>
    internal sealed class GetReturnReasonsInvoker : IOperationInvoker {
        public ValueTask<(object?, object?[]? outputs)> InvokeAsync(object instance, object?[] inputs) {
            var result = ((global::zenvoRia.Common.IZenvoRia)instance).GetReturnReasons();
            object?[] outputs = AllocateOutputs();
            return new ValueTask<(object?, object?[]? outputs)>((result, outputs));
        }
        public object?[] AllocateInputs() => Array.Empty<object?>();
        private object?[] AllocateOutputs() => Array.Empty<object?>();
        internal static void RegisterOperationInvoker() {
            DispatchOperationRuntimeHelpers.RegisterOperationInvoker("zenvoRia.Common.IZenvoRia.GetReturnReasons()", new GetReturnReasonsInvoker());
        }
    }
    internal sealed class UpdateCaseStatusInvoker : IOperationInvoker {
        public ValueTask<(object?, object?[]? outputs)> InvokeAsync(object instance, object?[] inputs) {
            // For the int parameter, a null slot becomes 0 rather than failing. For example,
            // inputs {null, "x"} calls UpdateCaseStatus(0, "x"). The slot must hold a boxed int,
            // since unboxing a boxed long throws.
            int arg0 = inputs[0] == null ? default(int) : (int)inputs[0];
            string? arg1 = inputs[1] == null ? default(string) : (string?)inputs[1];
            var result = ((global::zenvoRia.Common.IZenvoRia)instance).UpdateCaseStatus(arg0, arg1);
            object?[] outputs = AllocateOutputs();
            return new ValueTask<(object?, object?[]? outputs)>((result, outputs));
        }
        public object?[] AllocateInputs() => new object?[2];
        private object?[] AllocateOutputs() => Array.Empty<object?>();
        internal static void RegisterOperationInvoker() {
            DispatchOperationRuntimeHelpers.RegisterOperationInvoker("zenvoRia.Common.IZenvoRia.UpdateCaseStatus(int, string)", new UpdateCaseStatusInvoker());
        }
    }
    internal sealed class UpdateWebPortalUserInvoker : IOperationInvoker {
        public ValueTask<(object?, object?[]? outputs)> InvokeAsync(object instance, object?[] inputs) {
            // A null slot passes a null WebPortalUser to the service. Any other object must be a
            // WebPortalUser or the cast throws.
            global::zenvoRia.Model.WebPortalUser? arg0 = inputs[0] == null ? default(global::zenvoRia.Model.WebPortalUser) : (global::zenvoRia.Model.WebPortalUser?)inputs[0];
            var result = ((global::zenvoRia.Common.IZenvoRia)instance).UpdateWebPortalUser(arg0);
            object?[] outputs = AllocateOutputs();
            return new ValueTask<(object?, object?[]? outputs)>((result, outputs));
        }
        public object?[] AllocateInputs() => new object?[1];
        private object?[] AllocateOutputs() => Array.Empty<object?>();
        internal static void RegisterOperationInvoker() {
            DispatchOperationRuntimeHelpers.RegisterOperationInvoker("zenvoRia.Common.IZenvoRia.UpdateWebPortalUser(zenvoRia.Model.WebPortalUser)", new UpdateWebPortalUserInvoker());
        }
    }
    internal sealed class GetCaseStateHistoryInvoker : IOperationInvoker {
        /// <summary>
        /// The only awaiting invoker. The awaited value, not the pending task, becomes the result,
        /// and a failure in GetCaseStateHistory surfaces through the returned ValueTask.
        /// </summary>
        public async ValueTask<(object?, object?[]? outputs)> InvokeAsync(object instance, object?[] inputs) {
            int arg0 = inputs[0] == null ? default(int) : (int)inputs[0];
            var result = await ((global::zenvoRia.Common.IZenvoRia)instance).GetCaseStateHistory(arg0);
            object?[] outputs = AllocateOutputs();
            return (result, outputs);
        }
        public object?[] AllocateInputs() => new object?[1];
        private object?[] AllocateOutputs() => Array.Empty<object?>();
        internal static void RegisterOperationInvoker() {
            DispatchOperationRuntimeHelpers.RegisterOperationInvoker("zenvoRia.Common.IZenvoRia.GetCaseStateHistory(int)", new GetCaseStateHistoryInvoker());
        }
    }
    /// <summary>
    /// Takes no parameters; the service call's result is returned with empty outputs.
    /// </summary>
    internal sealed class GetConnectorFeatureInfoInvoker : IOperationInvoker {
        public ValueTask<(object?, object?[]? outputs)> InvokeAsync(object instance, object?[] inputs) {
            var result = ((global::zenvoRia.Common.IZenvoRia)instance).GetConnectorFeatureInfo();
            object?[] outputs = AllocateOutputs();
            return new ValueTask<(object?, object?[]? outputs)>((result, outputs));
        }
        public object?[] AllocateInputs() => Array.Empty<object?>();
        private object?[] AllocateOutputs() => Array.Empty<object?>();
        internal static void RegisterOperationInvoker() {
            DispatchOperationRuntimeHelpers.RegisterOperationInvoker("zenvoRia.Common.IZenvoRia.GetConnectorFeatureInfo()", new GetConnectorFeatureInfoInvoker());
        }
    }
    internal sealed class OperationInvokerRegistry {
        /// <summary>
        /// Marked as a module initializer, so the runtime runs this once when the module loads,
        /// before other code in it runs. No caller has to trigger registration.
        /// </summary>
        [global::System.Runtime.CompilerServices.ModuleInitializer]
        internal static void RegisterOperationInvokers() {
            OpenInGarnoTroComInvoker.RegisterOperationInvoker();
            ReturnCaseInvoker.RegisterOperationInvoker();
            IsAliveInvoker.RegisterOperationInvoker();
            GetReturnReasonsInvoker.RegisterOperationInvoker();
            UpdateCaseStatusInvoker.RegisterOperationInvoker();
            UpdateWebPortalUserInvoker.RegisterOperationInvoker();
            GetCaseStateHistoryInvoker.RegisterOperationInvoker();
            GetConnectorFeatureInfoInvoker.RegisterOperationInvoker();
        }
    }
}
