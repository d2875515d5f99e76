using System.Resources;
using System.Windows.Forms;

namespace PlayerControl
{
} // namespace PlayerControl
