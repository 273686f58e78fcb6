// Stand-in for the DotNetBar form library, which no registry serves: a plain Form.
namespace DevComponents.DotNetBar
{
    public class Office2007Form : System.Windows.Forms.Form
    {
    }
}
