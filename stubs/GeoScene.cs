// Stand-in for the GeoScene globe engine, which no registry serves: shows its state as text, keeps layers in KML.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using GeoScene.Data;

namespace GeoScene.Globe
{
    public enum EnumAction3D { Pan, DistanceRuler, ChooseFeature, MoveFeature }
    public enum EnumDistanceMeasureMode { Ruler }
    public enum EnumAltitudeMode { RelativeToGround }

    public class GlobeControl : Label
    {
        public GSOGlobe Globe;

        public GlobeControl()
        {
            Globe = new GSOGlobe { View = this };
            Globe.Refresh();
        }
    }

    public class GSODistanceRuler
    {
        public EnumDistanceMeasureMode MeasureMode;
    }

    public class GSOGlobe
    {
        internal Control View;
        private EnumAction3D action;
        public GSODistanceRuler DistanceRuler = new GSODistanceRuler();
        public GSOLayers Layers = new GSOLayers();
        public GSOPoint3d Camera = new GSOPoint3d();

        public EnumAction3D Action
        {
            get { return action; }
            set { action = value; Refresh(); }
        }

        public void FlyToFeature(GSOFeature f)
        {
            FlyToPosition(f.Geometry.Position, EnumAltitudeMode.RelativeToGround);
        }

        public void FlyToCameraState(GSOCameraState c)
        {
            FlyToPosition(c, EnumAltitudeMode.RelativeToGround);
        }

        /// <summary>
        /// Unlike the GeoScene globe, which flies the view to the point over time, this stub sets
        /// the camera at once and ignores the altitude mode.
        /// </summary>
        public void FlyToPosition(GSOPoint3d p, EnumAltitudeMode mode)
        {
            Camera = p;
            Refresh();
        }

        public void Refresh()
        {
            View.Text = string.Format("操作: {0}  量测: {1}  经度: {2}  纬度: {3}  高度: {4}",
                Action, DistanceRuler.MeasureMode, Camera.X, Camera.Y, Camera.Z);
        }
    }
}

namespace GeoScene.Data
{
    public class GSOPoint2d
    {
        public double X, Y;
    }

    public class GSOPoint3d
    {
        public double X, Y, Z;
    }

    public class GSOCameraState : GSOPoint3d
    {
    }

    public class GSORect2d
    {
        public double Left = double.MaxValue, Bottom = double.MaxValue, Right = double.MinValue, Top = double.MinValue;
        public double Width => Right - Left;
        public double Height => Top - Bottom;
        public GSOPoint2d Center => new GSOPoint2d { X = (Left + Right) / 2, Y = (Bottom + Top) / 2 };
        public bool IsEmpty() => Width < 0;
    }

    public class GSOGeometry
    {
        public GSOPoint3d Position;
        public GSOCameraState CameraState;
        public string ModelPath;
    }

    public class GSOFeature
    {
        public string Name;
        public GSOGeometry Geometry = new GSOGeometry();
        public GSOLayer Layer;

        public void Delete()
        {
            Layer.Features.Remove(this);
        }
    }

    public class GSOFeatures : List<GSOFeature>
    {
    }

    public class GSOTerrain
    {
        public GSORect2d LatLonBounds;
    }

    public class GSOLayers : List<GSOLayer>
    {
        public GSOLayer Add(string file)
        {
            Add(new GSOLayer(file));
            return this[Count - 1];
        }
    }

    public class GSOLayer
    {
        private static readonly XNamespace kml = "http://www.opengis.net/kml/2.2";
        private string file;
        public GSOFeatures Features = new GSOFeatures();

        public GSOLayer(string file)
        {
            this.file = file;
            if (!File.Exists(file)) return;
            foreach (XElement p in XDocument.Load(file).Descendants(kml + "Placemark"))
            {
                double[] c = (((string)Find(p, "coordinates") ?? "0,0") + ",0").Split(',').Select(XmlConvert.ToDouble).ToArray();
                GSOFeature f = new GSOFeature { Name = (string)Find(p, "name") ?? "", Layer = this };
                f.Geometry.Position = Point<GSOPoint3d>(Find(p, "Location")) ?? new GSOPoint3d { X = c[0], Y = c[1], Z = c[2] };
                f.Geometry.CameraState = Point<GSOCameraState>(Find(p, "Camera"));
                f.Geometry.ModelPath = (string)Find(p, "href");
                Features.Add(f);
            }
        }

        private static XElement Find(XElement e, string name) => e.Descendants(kml + name).FirstOrDefault();

        private static double Value(XElement e, string name) => (double?)Find(e, name) ?? 0;

        private static T Point<T>(XElement e) where T : GSOPoint3d, new() =>
            e == null ? null : new T { X = Value(e, "longitude"), Y = Value(e, "latitude"), Z = Value(e, "altitude") };

        private static XElement E(string name, params object[] content) => new XElement(kml + name, content);

        public GSORect2d LatLonBounds
        {
            get
            {
                GSORect2d r = new GSORect2d();
                foreach (GSOFeature f in Features)
                {
                    GSOPoint3d p = f.Geometry.Position;
                    r.Left = Math.Min(r.Left, p.X);
                    r.Right = Math.Max(r.Right, p.X);
                    r.Bottom = Math.Min(r.Bottom, p.Y);
                    r.Top = Math.Max(r.Top, p.Y);
                }
                return r;
            }
        }

        public void AddFeatures(GSOFeatures fs)
        {
            Features.AddRange(fs);
        }

        public void Save()
        {
            E("kml", E("Document", Features.Select(f =>
            {
                GSOPoint3d p = f.Geometry.Position;
                return E("Placemark", E("name", f.Name), f.Geometry.ModelPath == null
                    ? E("Point", E("coordinates", FormattableString.Invariant($"{p.X},{p.Y},{p.Z}")))
                    : E("Model", E("Location", E("longitude", p.X), E("latitude", p.Y), E("altitude", p.Z)), E("Link", E("href", f.Geometry.ModelPath))));
            }))).Save(file);
        }
    }
}
