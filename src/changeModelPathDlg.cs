/*
 * Dialog that moves every model of one layer into a folder the user types. Each feature with a
 * model path keeps its file name, which is joined to the new folder, and then the layer is saved
 * once and the dialog closes.
 */
using System;
using System.IO;
using System.Windows.Forms;
using GeoScene.Data;

namespace WorldGIS.Utils
{
    public class changeModelPathDlg : Form
    {
        private GSOLayer layer;
        private TextBox pathBox = new TextBox();
        private Button okButton = new Button();

        public changeModelPathDlg(GSOLayer layer)
        {
            this.layer = layer;
            this.Text = "修改模型路径";
            this.pathBox.Dock = DockStyle.Top;
            this.okButton.Dock = DockStyle.Bottom;
            this.okButton.Text = "确定";
            this.okButton.Click += this.okButton_Click;
            this.Controls.Add(this.pathBox);
            this.Controls.Add(this.okButton);
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // An empty folder changes nothing, saves nothing and leaves the dialog open.
            if (this.pathBox.Text == "")
            {
                return;
            }
            foreach (GSOFeature f in layer.Features)
            {
                if (f.Geometry.ModelPath != null)
                {
                    // Example: folder /new turns /old/a.dae into /new/a.dae where the path
                    // separator is '/'.
                    f.Geometry.ModelPath = Path.Combine(this.pathBox.Text, Path.GetFileName(f.Geometry.ModelPath));
                }
            }
            layer.Save();
            this.Close();
        }
    }
}
