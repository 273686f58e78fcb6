/*
 * Drives MainFrm through its private fields and handlers by reflection. Each test opens the form
 * on a temporary KML file built from placemark snippets, then checks the globe camera, the tool
 * action, the tree contents or the saved layer. Tree clicks call the TreeView's protected event
 * raisers, so the handlers wired in InitializeComponent run as they would for a real click. Menu
 * items are clicked with PerformClick. Each test builds its own form and disposes it.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GeoScene.Data;
using GeoScene.Globe;
using WorldGIS;
using Xunit;

public class MainFrmTests
{
    const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

    /// <summary>
    /// A wrong name makes GetField return null, so the call throws instead of returning a default.
    /// </summary>
    static T Get<T>(object o, string name) => (T)o.GetType().GetField(name, Private).GetValue(o);

    static void Call(object o, string method, params object[] args) => o.GetType().GetMethod(method, Private).Invoke(o, args);

    /// <summary>
    /// e names the event, such as NodeMouseDoubleClick; every call is a single right-button click
    /// at 0,0.
    /// </summary>
    static void Click(TreeNode node, string e) => Call(node.TreeView, "On" + e, new TreeNodeMouseClickEventArgs(node, MouseButtons.Right, 1, 0, 0));

    static void Click(MainFrm frm, string item) => Get<ToolStripMenuItem>(frm, item).PerformClick();

    static string[] Texts(TreeNode node) => node.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();

    /// <summary>
    /// The optional camera element goes ahead of the point coordinates.
    /// </summary>
    static string Point(string name, string coordinates, string camera = "") => "<Placemark><name>" + name + "</name>" + camera + "<Point><coordinates>" + coordinates + "</coordinates></Point></Placemark>";

    static MainFrm Open(string placemarks, out string file)
    {
        file = Path.GetTempFileName();
        // The KML namespace is required, because without it no placemark is found.
        File.WriteAllText(file, "<kml xmlns='http://www.opengis.net/kml/2.2'><Document>" + placemarks + "</Document></kml>");
        return new MainFrm(new[] { file });
    }

    static GSOGlobe Globe(MainFrm frm) => Get<GlobeControl>(frm, "globeControl1").Globe;

    static void AssertCamera(MainFrm frm, double x, double y, double z)
    {
        GSOPoint3d c = Globe(frm).Camera;
        Assert.Equal(new[] { x, y, z }, new[] { c.X, c.Y, c.Z });
    }

    [Fact]
    public void ToolMenuSetsActionAndMovesCheckMark()
    {
        using (MainFrm frm = new MainFrm(new string[0]))
        {
            string[] items = { "RulerDistanceItem", "ChooseFeatureItem", "MoveFeatureItem" };
            // The clicks go ruler, ruler, choose, move. The second ruler click should return to
            // Pan with no item checked, which is why the check-mark assertion excludes step i ==
            // 1.
            EnumAction3D[] actions = { EnumAction3D.DistanceRuler, EnumAction3D.Pan, EnumAction3D.ChooseFeature, EnumAction3D.MoveFeature };
            int[] clicks = { 0, 0, 1, 2 };
            for (int i = 0; i < clicks.Length; i++)
            {
                Click(frm, items[clicks[i]]);
                Assert.Equal(actions[i], Globe(frm).Action);
                Assert.Equal(items.Select(item => item == items[clicks[i]] && i != 1), items.Select(item => Get<ToolStripMenuItem>(frm, item).Checked));
            }
        }
    }

    [Fact]
    public void DoubleClickFliesToLayerBoundsSavedCameraOrFeature()
    {
        string camera = "<Camera><longitude>101</longitude><latitude>31</latitude><altitude>500</altitude></Camera>";
        using (MainFrm frm = Open(Point("a", "100,30,0", camera) + Point("b", "102,34,5"), out string file))
        {
            TreeNode layer = Get<TreeView>(frm, "layerTree").Nodes[0];
            Assert.Equal(new[] { "a", "b" }, Texts(layer));
            Click(layer, "NodeMouseDoubleClick");
            // The points span 100–102 in longitude and 30–34 in latitude, so the view should
            // centre on 101,32 at 4·π·6378137/360 ≈ 222,639 m.
            AssertCamera(frm, 101, 32, 4 * Math.PI * 6378137.0 / 360);
            Click(layer.Nodes[0], "NodeMouseDoubleClick");
            // Feature a has a saved camera, and the camera should win over its position 100,30,0.
            AssertCamera(frm, 101, 31, 500);
            Click(layer.Nodes[1], "NodeMouseDoubleClick");
            AssertCamera(frm, 102, 34, 5);
        }
    }

    [Fact]
    public void FoundFeaturesFlyExportAndDelete()
    {
        using (MainFrm frm = Open(Point("road 1", "1,2,0") + Point("lake", "3,4,0") + Point("road 2", "5,6,7"), out string file))
        {
            Get<ToolStripTextBox>(frm, "FindTextBox").Text = "road";
            Click(frm, "FindItem");
            // The query road should list road 1 and road 2 in layer order and leave out lake.
            TreeNode root = Get<TreeView>(frm, "treeFind").Nodes[0];
            Assert.Equal(new[] { "road 1", "road 2" }, Texts(root));
            Click(root.Nodes[1], "NodeMouseDoubleClick");
            AssertCamera(frm, 5, 6, 7);

            GSOFeatures fs = new GSOFeatures();
            // ErgodicTreeView should collect the Tag of each child node, in order, into the given
            // list.
            Call(frm, "ErgodicTreeView", root, fs);
            Assert.Equal(root.Nodes.Cast<TreeNode>().Select(n => n.Tag), fs);

            ContextMenuStrip menu = Get<ContextMenuStrip>(frm, "treeFindMenuStrip");
            // A right click on the result root leaves the menu Tag null. A right click on a
            // feature node stores that node as the target for delete.
            Click(root, "NodeMouseClick");
            Assert.Null(menu.Tag);
            Click(root.Nodes[0], "NodeMouseClick");
            Assert.Same(root.Nodes[0], menu.Tag);

            GSOLayer layer = (GSOLayer)Get<TreeView>(frm, "layerTree").Nodes[0].Tag;
            // Delete removes the tagged road 1 from both the layer and the result tree. Delete all
            // then removes every remaining result.
            Click(frm, "delFeatureToolStripMenuItem");
            Assert.Equal(new[] { "lake", "road 2" }, layer.Features.Select(f => f.Name));
            Assert.Equal(new[] { "road 2" }, Texts(root));
            Click(frm, "delAllFeatureToolStripMenuItem");
            Assert.Equal(new[] { "lake" }, layer.Features.Select(f => f.Name));
            Assert.Empty(root.Nodes);
        }
    }

    [Fact]
    public void ModelPathDialogMovesEveryModelIntoTheFolder()
    {
        string model = "<Placemark><Model><Link><href>/old/a.dae</href></Link></Model></Placemark>";
        using (MainFrm frm = Open(model + model.Replace("a.", "b."), out string file))
        {
            TreeNode layer = Get<TreeView>(frm, "layerTree").Nodes[0];
            Click(layer.Nodes[0], "NodeMouseClick");
            // A right click on a feature node, unlike one on the layer node, sets no menu Tag.
            Assert.Null(Get<ContextMenuStrip>(frm, "layerNodeContexMenu").Tag);
            Click(layer, "NodeMouseClick");
            Click(frm, "ModelPathItem");
            // The dialog should open modeless and owned by the form, so OwnedForms can reach it.
            Form dlg = frm.OwnedForms[0];
            foreach (string folder in new[] { "", "/new" })
            {
                Assert.True(dlg.Visible);
                dlg.Controls.OfType<TextBox>().First().Text = folder;
                dlg.Controls.OfType<Button>().First().PerformClick();
                // An empty folder should keep /old and leave the dialog open, while /new rewrites
                // both paths and closes it.
                string dir = folder == "" ? "/old" : folder;
                Assert.Equal(new[] { dir + "/a.dae", dir + "/b.dae" }, new GSOLayer(file).Features.Select(f => f.Geometry.ModelPath));
            }
            Assert.False(dlg.Visible);
        }
    }
}
