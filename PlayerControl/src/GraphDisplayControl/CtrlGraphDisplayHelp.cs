using System.Resources;
using System.Windows.Forms;

namespace GraphDisplayControl
{	
} // namespace GraphDisplayControl
