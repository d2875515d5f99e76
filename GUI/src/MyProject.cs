/*
 * Holds lazily created, context-scoped single instances of the computer, application, user and
 * web-services objects. Each static field wraps one type in its own ThreadSafeProvider, whose
 * GetInstance reads a ContextValue slot and, when the slot is empty, builds an object with the
 * parameterless constructor and stores it. Later calls in the same context then return that stored
 * object. The new() constraint is what lets the provider build instances without arguments.
 */
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;

using Microsoft.VisualBasic;

[global::Microsoft.VisualBasic.HideModuleNameAttribute()]
[global::System.CodeDom.Compiler.GeneratedCodeAttribute("MyTemplate", "10.0.0.0")]
internal static class MyProject {

    /// <summary>
    /// Readonly and built at type initialization, so each provider exists once for the whole
    /// process while the instances it hands out are per context.
    /// </summary>
    private static readonly ThreadSafeProvider<MyComputer> m_ComputerObjectProvider = new ThreadSafeProvider<MyComputer>();
    private static readonly ThreadSafeProvider<MyApplication> m_AppObjectProvider = new ThreadSafeProvider<MyApplication>();
    private static readonly ThreadSafeProvider<global::Microsoft.VisualBasic.ApplicationServices.User> m_UserObjectProvider = new ThreadSafeProvider<global::Microsoft.VisualBasic.ApplicationServices.User>();
    private static readonly ThreadSafeProvider<MyWebServices> m_MyWebServicesObjectProvider = new ThreadSafeProvider<MyWebServices>();

    /// <summary>
    /// The attribute names a base type and create and dispose method names for the My grouping
    /// feature.
    /// </summary>
    [global::Microsoft.VisualBasic.MyGroupCollectionAttribute("System.Web.Services.Protocols.SoapHttpClientProtocol", "Create__Instance__", "Dispose__Instance__", "")]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    internal sealed class MyWebServices {

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        [global::System.Diagnostics.DebuggerHiddenAttribute()]
        public MyWebServices() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        [global::System.Diagnostics.DebuggerHiddenAttribute()]
        public override bool Equals(object obj) {
            // Forwards to the base behaviour; the attributes hide it from editor member lists and
            // the debugger.
            return base.Equals(obj);
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        [global::System.Diagnostics.DebuggerHiddenAttribute()]
        public override int GetHashCode() {
            return base.GetHashCode();
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        [global::System.Diagnostics.DebuggerHiddenAttribute()]
        public override string ToString() {
            return base.ToString();
        }
    }

    [global::System.Runtime.InteropServices.ComVisible(false)]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    internal sealed class ThreadSafeProvider<T> where T : new() {

        /// <summary>
        /// Each provider owns its own slot, so the four providers never share stored instances.
        /// </summary>
        private readonly global::Microsoft.VisualBasic.MyServices.Internal.ContextValue<T> m_ThreadStaticValue;

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        [global::System.Diagnostics.DebuggerHiddenAttribute()]
        public ThreadSafeProvider() {
            m_ThreadStaticValue = new global::Microsoft.VisualBasic.MyServices.Internal.ContextValue<T>();
        }

        [global::System.Diagnostics.DebuggerHiddenAttribute()]
        internal T GetInstance() {
            T Instance = m_ThreadStaticValue.Value;
            // An empty slot means no instance has been built in this context yet: the first call
            // creates and stores one, and a second call in the same context gets that same object
            // back.
            if ((Instance == null)) {
                Instance = new T();
                m_ThreadStaticValue.Value = Instance;
            }
            return Instance;
        }
    }
}
