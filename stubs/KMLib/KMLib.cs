// Stand-in for KMLib and Core.Xml, which no registry serves: only the members that
// SlingshotKMLCreator calls, writing KML 2.2 through System.Xml.Serialization.
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using KMLib.Abstract;
using KMLib.Color;
using KMLib.Feature;

namespace KMLib
{
    [XmlRoot("kml", Namespace = "http://www.opengis.net/kml/2.2")]
    public class KMLRoot
    {
        public Document Document = new Document();

        public void Save(string path)
        {
            using (FileStream file = File.Create(path))
            {
                Core.Xml.XmlSerializer<KMLRoot>.SerializeObjectToMemoryStream(this).CopyTo(file);
            }
        }
    }

    public class Icon
    {
        public string href;
    }

    public class Snippet
    {
        [XmlText]
        public string Value;

        public static explicit operator Snippet(string text)
        {
            return new Snippet { Value = text };
        }
    }

    public class TimeSpan
    {
        public string begin;
        public string end;

        public TimeSpan() { }

        public TimeSpan(string begin, string end)
        {
            this.begin = begin;
            this.end = end;
        }
    }

    public class TimeStamp
    {
        public string when;

        public TimeStamp() { }

        public TimeStamp(string when)
        {
            this.when = when;
        }
    }

    public class LabelStyle
    {
        [XmlIgnore]
        public System.Drawing.Color Color;

        [XmlElement("color")]
        public string KmlColor { get { return Color.ToKml(); } set { } }

        public LabelStyle() { }

        public LabelStyle(System.Drawing.Color color)
        {
            Color = color;
        }
    }

    public class IconStyle : LabelStyle
    {
        public float scale;
        public Icon Icon;

        public IconStyle() { }

        public IconStyle(System.Drawing.Color color, float scale, Icon icon) : base(color)
        {
            this.scale = scale;
            Icon = icon;
        }
    }

    public class BalloonStyle
    {
        [XmlIgnore]
        public System.Drawing.Color BackgroundColor;
        [XmlIgnore]
        public System.Drawing.Color TextColor;

        [XmlElement("bgColor")]
        public string KmlBackgroundColor { get { return BackgroundColor.ToKml(); } set { } }
        [XmlElement("textColor")]
        public string KmlTextColor { get { return TextColor.ToKml(); } set { } }
        [XmlElement("text")]
        public string Text;
    }

    public class Style
    {
        [XmlAttribute("id")]
        public string Id;
        public IconStyle IconStyle;
        public LabelStyle LabelStyle;
        public BalloonStyle BalloonStyle;

        public void Add(IconStyle style) { IconStyle = style; }
        public void Add(LabelStyle style) { LabelStyle = style; }
        public void Add(BalloonStyle style) { BalloonStyle = style; }
    }
}

namespace KMLib.Color
{
    public static class KmlColorExtensions
    {
        // KML writes a colour as aabbggrr in hex.
        public static string ToKml(this System.Drawing.Color color)
        {
            return string.Format("{0:x2}{1:x2}{2:x2}{3:x2}", color.A, color.B, color.G, color.R);
        }
    }
}

namespace KMLib.Abstract
{
    public abstract class AFeature
    {
        public string name;
        public bool open;
        public Snippet Snippet;
        public string description;
        public TimeSpan TimeSpan;
        public TimeStamp TimeStamp;
        public string styleUrl;
    }

    public abstract class AContainer : AFeature
    {
        [XmlElement("Style")]
        public List<Style> Styles = new List<Style>();

        [XmlElement("Folder", typeof(Folder))]
        [XmlElement("Placemark", typeof(Placemark))]
        [XmlElement("ScreenOverlay", typeof(ScreenOverlay))]
        public List<AFeature> Features = new List<AFeature>();

        public void Add(AFeature feature)
        {
            Features.Add(feature);
        }
    }
}

namespace KMLib.Feature
{
    public class Document : AContainer
    {
        public void AddStyle(Style style)
        {
            Styles.Add(style);
        }
    }

    public class Folder : AContainer
    {
        public Folder() { }

        public Folder(string name)
        {
            this.name = name;
        }
    }

    public class Placemark : AFeature
    {
        public Geometry.KmlPoint Point;
    }

    public class ScreenOverlay : AFeature
    {
        public int drawOrder;
        public Icon Icon = new Icon();
        public OverlayXYClass overlayXY;
        public ScreenXYClass screenXY;

        public class OverlayXYClass
        {
            [XmlAttribute] public double x;
            [XmlAttribute] public double y;
            [XmlAttribute] public string xunits = "fraction";
            [XmlAttribute] public string yunits = "fraction";
        }

        public class ScreenXYClass : OverlayXYClass { }
    }
}

namespace KMLib.Geometry
{
    public class KmlPoint
    {
        public string coordinates;

        public KmlPoint() { }

        public KmlPoint(float lon, float lat) : this(lon, lat, 0f) { }

        public KmlPoint(float lon, float lat, float alt)
        {
            coordinates = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0},{1},{2}", lon, lat, alt);
        }
    }
}

namespace Core.Xml
{
    public static class XmlSerializer<T>
    {
        public static MemoryStream SerializeObjectToMemoryStream(T value)
        {
            XmlRootAttribute root = (XmlRootAttribute)System.Attribute.GetCustomAttribute(typeof(T), typeof(XmlRootAttribute));
            MemoryStream stream = new MemoryStream();
            new XmlSerializer(typeof(T), root == null ? null : root.Namespace).Serialize(stream, value);
            stream.Position = 0;
            return stream;
        }
    }
}
