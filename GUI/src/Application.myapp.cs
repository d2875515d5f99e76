/*
 * Declares the application object type, a sealed ApplicationBase subclass with an empty
 * constructor.
 */
using Microsoft.VisualBasic.ApplicationServices;


[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
[global::System.CodeDom.Compiler.GeneratedCodeAttribute("MyTemplate", "10.0.0.0")]
internal sealed class MyApplication : ApplicationBase {
    public MyApplication() {
    }
}
