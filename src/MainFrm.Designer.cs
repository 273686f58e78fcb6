using System.Windows.Forms;

namespace WorldGIS
{
    partial class MainFrm
    {
        private void InitializeComponent()
        {
            this.globeControl1 = new GeoScene.Globe.GlobeControl();
            this.layerTree = new TreeView();
            this.treeFind = new TreeView();
            this.treeFindMenuStrip = new ContextMenuStrip();
            this.SaveasToolStripMenuItem = new ToolStripMenuItem();
            this.delFeatureToolStripMenuItem = new ToolStripMenuItem();
            this.delAllFeatureToolStripMenuItem = new ToolStripMenuItem();
            this.layerNodeContexMenu = new ContextMenuStrip();
            this.ModelPathItem = new ToolStripMenuItem();
            this.menuStrip1 = new MenuStrip();
            this.toolMenuItem = new ToolStripMenuItem();
            this.RulerDistanceItem = new ToolStripMenuItem();
            this.ChooseFeatureItem = new ToolStripMenuItem();
            this.MoveFeatureItem = new ToolStripMenuItem();
            this.FindTextBox = new ToolStripTextBox();
            this.FindItem = new ToolStripMenuItem();
            this.globeControl1.Dock = DockStyle.Fill;
            this.layerTree.Dock = DockStyle.Left;
            this.layerTree.NodeMouseClick += this.layerTree_NodeMouseClick;
            this.layerTree.NodeMouseDoubleClick += this.layerTree_NodeMouseDoubleClick;
            this.treeFind.Dock = DockStyle.Right;
            this.treeFind.NodeMouseClick += this.treeFind_NodeMouseClick;
            this.treeFind.NodeMouseDoubleClick += this.treeFind_NodeMouseDoubleClick_1;
            this.treeFindMenuStrip.Items.AddRange(new ToolStripItem[] {
            this.SaveasToolStripMenuItem,
            this.delFeatureToolStripMenuItem,
            this.delAllFeatureToolStripMenuItem});
            this.SaveasToolStripMenuItem.Text = "导出";
            this.SaveasToolStripMenuItem.Click += this.SaveasToolStripMenuItem_Click;
            this.delFeatureToolStripMenuItem.Text = "删除";
            this.delFeatureToolStripMenuItem.Click += this.delFeatureToolStripMenuItem_Click;
            this.delAllFeatureToolStripMenuItem.Text = "全部删除";
            this.delAllFeatureToolStripMenuItem.Click += this.delAllFeatureToolStripMenuItem_Click;
            this.layerNodeContexMenu.Items.AddRange(new ToolStripItem[] {
            this.ModelPathItem});
            this.ModelPathItem.Text = "修改模型路径";
            this.ModelPathItem.Click += this.ModelPathItem_Click;
            this.menuStrip1.Items.AddRange(new ToolStripItem[] {
            this.toolMenuItem,
            this.FindTextBox,
            this.FindItem});
            this.toolMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.RulerDistanceItem,
            this.ChooseFeatureItem,
            this.MoveFeatureItem});
            this.toolMenuItem.Text = "工具";
            this.RulerDistanceItem.Text = "两点量测";
            this.RulerDistanceItem.Click += this.RulerDistanceItem_Click;
            this.ChooseFeatureItem.Text = "选择对象";
            this.ChooseFeatureItem.Click += this.ChooseFeatureItem_Click;
            this.MoveFeatureItem.Text = "移动对象";
            this.MoveFeatureItem.Click += this.MoveFeatureItem_Click;
            this.FindTextBox.TextBox.MinimumSize = new System.Drawing.Size(120, 0);
            this.FindItem.Text = "查找";
            this.FindItem.Click += this.FindItem_Click;
            this.ClientSize = new System.Drawing.Size(800, 500);
            this.Controls.Add(this.globeControl1);
            this.Controls.Add(this.treeFind);
            this.Controls.Add(this.layerTree);
            this.Controls.Add(this.menuStrip1);
        }

        private GeoScene.Globe.GlobeControl globeControl1;
        private TreeView layerTree;
        private TreeView treeFind;
        private ContextMenuStrip treeFindMenuStrip;
        private ToolStripMenuItem SaveasToolStripMenuItem;
        private ToolStripMenuItem delFeatureToolStripMenuItem;
        private ToolStripMenuItem delAllFeatureToolStripMenuItem;
        private ContextMenuStrip layerNodeContexMenu;
        private ToolStripMenuItem ModelPathItem;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem toolMenuItem;
        private ToolStripMenuItem RulerDistanceItem;
        private ToolStripMenuItem ChooseFeatureItem;
        private ToolStripMenuItem MoveFeatureItem;
        private ToolStripTextBox FindTextBox;
        private ToolStripMenuItem FindItem;
    }
}
