// Stand-in for Autodesk Revit's API (RevitAPI.dll): tags and images. Only what Simplicity calls.
using System.Linq;

namespace Autodesk.Revit.DB
{
    public enum TagMode { TM_ADDBY_CATEGORY, TM_ADDBY_MULTICATEGORY, TM_ADDBY_MATERIAL }

    public enum TagOrientation { Horizontal, Vertical, AnyModelDirection }

    public enum LeaderEndCondition { Attached, Free }

    /// <summary>A tag of an element, owned by a view. Its location is the tag head; its type is a tag family
    /// type, whose category and name it takes.</summary>
    public partial class IndependentTag : Element
    {
        private bool hasLeader;
        private LeaderEndCondition leaderEndCondition = LeaderEndCondition.Attached;
        private XYZ leaderEnd, leaderElbow;

        /// <summary>Tags the referenced element in the view with the first tag type loaded, the head at the point.</summary>
        public static IndependentTag Create(Document document, ElementId ownerDBViewId, Reference referenceToTag, bool addLeader,
            TagMode tagMode, TagOrientation tagOrientation, XYZ pnt)
        {
            document.CheckModifiable();
            if (!(document.GetElement(ownerDBViewId) is View)) throw new Exceptions.ArgumentException("ownerDBViewId is not a view.");
            if (referenceToTag == null || document.GetElement(referenceToTag) == null)
                throw new Exceptions.ArgumentException("The reference does not refer to an element of the document.");
            FamilySymbol tagType = document.AllElements.OfType<FamilySymbol>().FirstOrDefault(s => s.Category != null && s.Category.Name.EndsWith("Tags"))
                ?? throw new Exceptions.ArgumentException("No tag type is loaded for the element's category.");
            var tag = new IndependentTag
            {
                Category = tagType.Category, OwnerViewId = ownerDBViewId, Location = new LocationPoint(pnt),
                TaggedLocalElementId = referenceToTag.ElementId, hasLeader = addLeader, leaderEnd = pnt, leaderElbow = pnt, typeId = tagType.Id
            };
            return document.AddElement(tag);
        }

        public ElementId TaggedLocalElementId { get; private set; }

        public XYZ TagHeadPosition
        {
            get => ((LocationPoint)Location).Point;
            set
            {
                Document.CheckModifiable();
                ((LocationPoint)Location).Point = value;
            }
        }

        public LeaderEndCondition LeaderEndCondition
        {
            get => leaderEndCondition;
            set
            {
                Changing(true);
                leaderEndCondition = value;
            }
        }

        public XYZ LeaderEnd
        {
            get => leaderEnd;
            set
            {
                Changing(true);
                if (leaderEndCondition != LeaderEndCondition.Free)
                    throw new Exceptions.InvalidOperationException("The leader end is attached to the element.");
                leaderEnd = value;
            }
        }

        public XYZ LeaderElbow
        {
            get => leaderElbow;
            set
            {
                Changing(true);
                leaderElbow = value;
            }
        }

        /// <summary>Revit names a tag after its type.</summary>
        public override string Name
        {
            get => Document?.GetElement(GetTypeId())?.Name ?? base.Name;
            set => base.Name = value;
        }

        private void Changing(bool needsLeader)
        {
            Document.CheckModifiable();
            if (needsLeader && !hasLeader) throw new Exceptions.InvalidOperationException("The tag has no leader.");
        }

        /// <summary>Deleting the tagged element deletes the tag.</summary>
        internal override bool DependsOn(ElementId id) => base.DependsOn(id) || TaggedLocalElementId == id || GetTypeId() == id;

        internal override object SaveState() => (hasLeader, leaderEndCondition, leaderEnd, leaderElbow);

        internal override void RestoreState(object state) =>
            (hasLeader, leaderEndCondition, leaderEnd, leaderElbow) = ((bool, LeaderEndCondition, XYZ, XYZ))state;
    }

    /// <summary>An image loaded in the project; its name is the file's name.</summary>
    public partial class ImageType : ElementType
    {
        public string Path { get; internal set; }

        /// <summary>Loads the image file of the options into the project; named after the file, as on Windows.</summary>
        public static ImageType Create(Document document, ImageTypeOptions options)
        {
            document.CheckModifiable();
            if (!System.IO.File.Exists(options.Path)) throw new Exceptions.ArgumentException("The file does not exist: " + options.Path);
            return document.AddElement(new ImageType { Path = options.Path, Name = options.Path.Substring(options.Path.LastIndexOfAny(new[] { '\\', '/' }) + 1) });
        }
    }

    public enum ImageTypeSource { Import, Link }

    public partial class ImageTypeOptions
    {
        public ImageTypeOptions(string path, bool useRelativePath, ImageTypeSource sourceType)
        {
            Path = path;
            UseRelativePath = useRelativePath;
            SourceType = sourceType;
        }

        public string Path { get; set; }
        public bool UseRelativePath { get; set; }
        public ImageTypeSource SourceType { get; set; }
    }
}
