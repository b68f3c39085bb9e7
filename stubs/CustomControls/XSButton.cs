// Stand-in for the outside CustomControls library, which can't be had here: the network tree's
// refresh button only needs a WPF button, so XSButton is a plain one.
namespace CustomControls
{
    public class XSButton : System.Windows.Controls.Button
    {
    }
}
