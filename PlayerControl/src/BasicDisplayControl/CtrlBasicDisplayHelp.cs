using System.Resources;
using System.Windows.Forms;

namespace BasicDisplayControl
{
} // namespace BasicDisplayControl
