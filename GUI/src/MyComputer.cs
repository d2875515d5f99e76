/*
 * Declares the computer object type, an empty sealed subclass of the Visual Basic Computer class;
 * MyProject keeps one per context through its ThreadSafeProvider field.
 */
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;


[global::System.CodeDom.Compiler.GeneratedCodeAttribute("MyTemplate", "10.0.0.0")]
[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
internal sealed class MyComputer : global::Microsoft.VisualBasic.Devices.Computer {
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    [global::System.Diagnostics.DebuggerHiddenAttribute()]
    public MyComputer() {
    }
}
