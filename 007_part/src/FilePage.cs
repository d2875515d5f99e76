/// <summary> 
/// Page for choosing the output format and the destination file.
/// </summary>
public sealed partial class FilePage : System.Windows.Forms.UserControl
{
}
