/*
 * Main window of a globe viewer that loads each file passed at start-up as a layer on
 * globeControl1 and mirrors layers and their features into layerTree, storing each GSOLayer or
 * GSOFeature in its node's Tag. Tool menu items switch the globe's Action, and
 * ActionToolMenuChecked then syncs the check marks. Double-clicking a node in either tree flies
 * the camera to the tagged feature or to the layer's bounds. FindItem_Click fills treeFind with
 * features whose names match, and that tree's context menu deletes or exports them. Each context
 * menu carries the right-clicked TreeNode in its own Tag, which its item handlers read back.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data.OleDb;
using GeoScene.Data;
using GeoScene.Globe;
using WorldGIS.Utils;
using DevComponents.DotNetBar;


namespace WorldGIS
{
    /// <summary>
    /// Main Frame
    /// </summary>
    public partial class MainFrm : DevComponents.DotNetBar.Office2007Form
    {
        #region "Fields"

        /// <summary>
        /// Path of FormText.xml in the application's start-up directory, shared by every instance
        /// because it is static.
        /// </summary>
        public static string filename = Application.StartupPath + "\\FormText.xml";
        #endregion

        /// <summary>
        /// One layer node per file with child nodes per feature; the Tags set here are what the
        /// double-click and right-click handlers dispatch on.
        /// </summary>
        public MainFrm(string[] files)
        {
            InitializeComponent();
            foreach (string file in files)
            {
                GSOLayer layer = globeControl1.Globe.Layers.Add(file);
                TreeNode node = this.layerTree.Nodes.Add(System.IO.Path.GetFileName(file));
                node.Tag = layer;
                foreach (GSOFeature f in layer.Features)
                {
                    node.Nodes.Add(f.Name).Tag = f;
                }
            }
        }

        /// <summary>
        /// Recomputes all three check marks from the globe's current state, so the menu matches
        /// whatever changed the Action; the ruler item is checked only in DistanceRuler action with
        /// Ruler measure mode.
        /// </summary>
        private void ActionToolMenuChecked()
        {
            GSOGlobe globe = globeControl1.Globe;
            this.RulerDistanceItem.Checked = globe.Action == EnumAction3D.DistanceRuler && globe.DistanceRuler.MeasureMode == EnumDistanceMeasureMode.Ruler;
            this.ChooseFeatureItem.Checked = globe.Action == EnumAction3D.ChooseFeature;
            this.MoveFeatureItem.Checked = globe.Action == EnumAction3D.MoveFeature;
        }

        #region 两点量测
        /// <summary>
        /// Three-way toggle: from any other action it enters the ruler in Ruler mode; from the
        /// ruler in Ruler mode it returns to Pan; from the ruler in another measure mode it
        /// switches to Ruler mode and keeps the ruler active.
        /// </summary>
        private void RulerDistanceItem_Click(object sender, EventArgs e)
        {
            if (globeControl1.Globe.Action != EnumAction3D.DistanceRuler)
            {
                globeControl1.Globe.Action = EnumAction3D.DistanceRuler;
                globeControl1.Globe.DistanceRuler.MeasureMode = EnumDistanceMeasureMode.Ruler;
            }
            else
            {
                if (globeControl1.Globe.DistanceRuler.MeasureMode == EnumDistanceMeasureMode.Ruler)
                {
                    globeControl1.Globe.Action = EnumAction3D.Pan;
                }
                else
                {
                    globeControl1.Globe.DistanceRuler.MeasureMode = EnumDistanceMeasureMode.Ruler;
                }
            }
            ActionToolMenuChecked();
        }
        #endregion

        private void ChooseFeatureItem_Click(object sender, EventArgs e)
        {
            globeControl1.Globe.Action = EnumAction3D.ChooseFeature;
            ActionToolMenuChecked();
        }

        private void MoveFeatureItem_Click(object sender, EventArgs e)
        {
            globeControl1.Globe.Action = EnumAction3D.MoveFeature;
            ActionToolMenuChecked();
        } 

        /// <summary>
        /// Tag dispatch: a feature flies to its stored camera state if its geometry has one, else
        /// FlyToFeature picks the view; a layer or terrain flies above the centre of its lat/lon
        /// bounds.
        /// </summary>
        private void layerTree_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (e.Node.Tag != null)
            {
                // An exact type match, so a node whose Tag is a subclass of GSOFeature goes to the
                // bounds branch instead.
                if (e.Node.Tag.GetType() == typeof(GSOFeature))
                {
                    GSOFeature f = e.Node.Tag as GSOFeature;
                    if (f.Geometry == null || f.Geometry.CameraState == null)
                    {
                        globeControl1.Globe.FlyToFeature(f);
                    }
                    else
                    {
                        globeControl1.Globe.FlyToCameraState(f.Geometry.CameraState);
                    }
                }
                else
                {
                    // r keeps this default value when the Tag is neither a layer nor a terrain; if
                    // IsEmpty then reports true, no flight happens.
                    GSORect2d r = new GSORect2d();
                    GSOLayer layer = e.Node.Tag as GSOLayer;
                    if (layer != null)
                        r = layer.LatLonBounds;
                    else if (e.Node.Tag.GetType() == typeof(GSOTerrain))
                    {
                        GSOTerrain terr = e.Node.Tag as GSOTerrain;
                        r = terr.LatLonBounds;
                    }
                    if (!r.IsEmpty())
                    {
                        GSOPoint2d c = r.Center;
                        GSOPoint3d p = new GSOPoint3d();
                        p.X = c.X;
                        p.Y = c.Y;
                        double d = Math.Max(r.Width, r.Height);
                        // The larger extent in degrees times π·6378137/360 (about 55,660 m per
                        // degree, using the equatorial radius in metres); e.g. bounds 2° wide and
                        // 1° high give d = 2 and an altitude of about 111,319 m above ground.
                        double alt = d * Math.PI * 6378137.0 / 360; //根据经纬度范围计算高度
                        p.Z = alt;
                        globeControl1.Globe.FlyToPosition(p, EnumAltitudeMode.RelativeToGround);
                    }

                }
            }
        }

        /// <summary>
        /// Same fly-to logic as layerTree_NodeMouseDoubleClick; the results root has no Tag, so
        /// double-clicking it does nothing.
        /// </summary>
        private void treeFind_NodeMouseDoubleClick_1(object sender, TreeNodeMouseClickEventArgs e)
        {

            if (e.Node.Tag != null)
            {
                if (e.Node.Tag.GetType() == typeof(GSOFeature))
                {
                    GSOFeature f = e.Node.Tag as GSOFeature;
                    if (f.Geometry == null || f.Geometry.CameraState == null)
                    {
                        globeControl1.Globe.FlyToFeature(f);
                    }
                    else
                    {
                        globeControl1.Globe.FlyToCameraState(f.Geometry.CameraState);
                    }
                }
                else
                {
                    GSORect2d r = new GSORect2d();
                    GSOLayer layer = e.Node.Tag as GSOLayer;
                    if (layer != null)
                        r = layer.LatLonBounds;
                    else if (e.Node.Tag.GetType() == typeof(GSOTerrain))
                    {
                        GSOTerrain terr = e.Node.Tag as GSOTerrain;
                        r = terr.LatLonBounds;
                    }
                    if (!r.IsEmpty())
                    {
                        GSOPoint2d c = r.Center;
                        GSOPoint3d p = new GSOPoint3d();
                        p.X = c.X;
                        p.Y = c.Y;
                        double d = Math.Max(r.Width, r.Height);
                        double alt = d * Math.PI * 6378137.0 / 360; //根据经纬度范围计算高度
                        p.Z = alt;
                        globeControl1.Globe.FlyToPosition(p, EnumAltitudeMode.RelativeToGround);
                    }

                }
            }
        }

        /// <summary>
        /// Rebuilds the results tree from scratch: one root with a child per matching feature
        /// across all globe layers; an empty search text matches every feature.
        /// </summary>
        private void FindItem_Click(object sender, EventArgs e)
        {
            this.treeFind.Nodes.Clear();
            TreeNode root = this.treeFind.Nodes.Add("查找结果");
            foreach (GSOLayer layer in globeControl1.Globe.Layers)
            {
                foreach (GSOFeature f in layer.Features)
                {
                    // string.Contains is case-sensitive, so the match must agree in letter case.
                    if (f.Name.Contains(this.FindTextBox.Text))
                    {
                        root.Nodes.Add(f.Name).Tag = f;
                    }
                }
            }
            root.Expand();
        }

        /// <summary>
        /// Only layer nodes open this menu; the node is kept in the menu's Tag for
        /// ModelPathItem_Click.
        /// </summary>
        private void layerTree_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Right && e.Node.Tag is GSOLayer)
            {
                this.layerNodeContexMenu.Tag = e.Node;
                this.layerNodeContexMenu.Show(this.layerTree, e.X, e.Y);
            }
        }

        /// <summary>
        /// Only feature nodes open this menu; delFeatureToolStripMenuItem_Click reads the node back
        /// from the menu's Tag.
        /// </summary>
        private void treeFind_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Right && e.Node.Tag != null)
            {
                if (e.Node.Tag.GetType() == typeof(GSOFeature))
                {
                    this.treeFindMenuStrip.Tag = e.Node;
                    this.treeFindMenuStrip.Show(this.treeFind, e.X, e.Y);
                }

            }
        }

        /// <summary>
        /// Creates a layer at the chosen path through Layers.Add, copies every feature found under
        /// the results root into it, and saves; the new layer remains added to the globe
        /// afterwards.
        /// </summary>
        private void SaveasToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Filter = "矢量数据(*.lgd)|*.lgd|KML数据(*.kml)|*.kml||";
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                GSOLayer layer = globeControl1.Globe.Layers.Add(dlg.FileName);
                GSOFeatures fs = new GSOFeatures();
                if (treeFind.Nodes.Count > 0)
                {
                    ErgodicTreeView(treeFind.Nodes[0], fs);
                }
                layer.AddFeatures(fs);
                layer.Save();
                MessageBox.Show("导出成功");
            }
        }

        /// <summary>
        /// Depth-first walk that adds the features of every descendant of tn in pre-order; tn
        /// itself is not checked.
        /// </summary>
        private void ErgodicTreeView(TreeNode tn, GSOFeatures fs)
        {
            if (tn == null) return;
            foreach (TreeNode tree in tn.Nodes)
            {
                if (tree.Tag != null && tree.Tag.GetType() == typeof(GSOFeature))
                {
                    GSOFeature f = tree.Tag as GSOFeature;
                    fs.Add(f);
                }
                ErgodicTreeView(tree, fs);
            }
        }

        /// <summary>
        /// Calls Delete on the right-clicked feature and then removes its node, so the tree no
        /// longer refers to it; the globe is refreshed even when no node was stored.
        /// </summary>
        private void delFeatureToolStripMenuItem_Click(object sender, EventArgs e)
        {
            TreeNode t = this.treeFindMenuStrip.Tag as TreeNode;
            if (t != null)
            {
                if (t.Tag != null && t.Tag.GetType() == typeof(GSOFeature))
                {
                    ((GSOFeature)t.Tag).Delete();
                }
                t.Remove();
            }
            globeControl1.Globe.Refresh();
        }

        /// <summary>
        /// Deletes every feature under the results root but keeps the root node itself.
        /// </summary>
        private void delAllFeatureToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (treeFind.Nodes.Count > 0)
            {
                TreeNode t = this.treeFind.Nodes[0];
                // Nodes are not removed inside this loop, so indices stay valid; the children are
                // cleared in one step afterwards.
                for (int i = 0; i < t.Nodes.Count; i++)
                {
                    if (t.Nodes[i].Tag != null && t.Nodes[i].Tag.GetType() == typeof(GSOFeature))
                    {
                        ((GSOFeature)t.Nodes[i].Tag).Delete();
                    }
                }
                this.treeFind.Nodes[0].Nodes.Clear();
            }
            globeControl1.Globe.Refresh();
        }

        /// <summary>
        /// Takes the layer from the node stored by layerTree_NodeMouseClick and opens the dialog
        /// modeless with this form as owner.
        /// </summary>
        private void ModelPathItem_Click(object sender, EventArgs e)
        {
            TreeNode t = this.layerNodeContexMenu.Tag as TreeNode;
            GSOLayer l = t.Tag as GSOLayer;
            changeModelPathDlg dlg = new changeModelPathDlg(l);
            dlg.Show(this);
        }
    }
}
