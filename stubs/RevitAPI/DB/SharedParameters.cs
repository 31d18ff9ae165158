// Stand-in for Autodesk Revit's API (RevitAPI.dll): the shared parameter file, read and written in Revit's
// tab-separated text format (*GROUP / *PARAM lines). Only what Simplicity calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public partial class ExternalDefinitionCreationOptions
    {
        public ExternalDefinitionCreationOptions(string name, ForgeTypeId dataType)
        {
            Name = name;
            Type = dataType;
        }

        public string Name { get; set; }
        public ForgeTypeId Type { get; set; }
        public Guid? GUID { get; set; }
        public string Description { get; set; } = "";
        public bool Visible { get; set; } = true;
        public bool UserModifiable { get; set; } = true;
    }

    public partial class DefinitionFile
    {
        private DefinitionFile(string filename) { Filename = filename; Groups = new DefinitionGroups(this); }

        public string Filename { get; }
        public DefinitionGroups Groups { get; }

        /// <summary>Reads the file; null when there is none, as Revit answers.</summary>
        internal static DefinitionFile Open(string filename)
        {
            if (string.IsNullOrEmpty(filename) || !File.Exists(filename)) return null;
            var file = new DefinitionFile(filename);
            var groups = new Dictionary<string, DefinitionGroup>();
            foreach (string line in File.ReadAllLines(filename))
            {
                string[] f = line.Split('\t');
                if (f[0] == "GROUP" && f.Length >= 3)
                    groups[f[1]] = file.Groups.Add(f[2]);
                else if (f[0] == "PARAM" && f.Length >= 6 && groups.TryGetValue(f[5], out DefinitionGroup g))
                    g.Definitions.Add(new ExternalDefinitionCreationOptions(f[2], SpecOf(f[3]))
                    {
                        GUID = new Guid(f[1]),
                        Visible = f.Length < 7 || f[6] == "1",
                        Description = f.Length > 7 ? f[7] : ""
                    });
            }
            return file;
        }

        private static readonly Dictionary<string, ForgeTypeId> legacyTypes = new Dictionary<string, ForgeTypeId>
        {
            { "TEXT", SpecTypeId.String.Text }, { "URL", SpecTypeId.String.Url }, { "INTEGER", SpecTypeId.Int.Integer },
            { "YESNO", SpecTypeId.Boolean.YesNo }, { "NUMBER", SpecTypeId.Number }, { "LENGTH", SpecTypeId.Length },
            { "ANGLE", SpecTypeId.Angle }, { "REINFORCEMENT_LENGTH", SpecTypeId.ReinforcementLength },
            { "BAR_DIAMETER", SpecTypeId.BarDiameter }, { "IMAGE", SpecTypeId.Reference.Image }, { "MATERIAL", SpecTypeId.Reference.Material },
        };

        private static ForgeTypeId SpecOf(string type) => legacyTypes.TryGetValue(type, out ForgeTypeId spec) ? spec : new ForgeTypeId(type);

        internal void Save()
        {
            var lines = new List<string>
            {
                "# This is a Revit shared parameter file.",
                "# Do not edit manually.",
                "*META\tVERSION\tMINVERSION",
                "META\t2\t1",
                "*GROUP\tID\tNAME",
            };
            var groups = Groups.ToList();
            for (int i = 0; i < groups.Count; i++) lines.Add("GROUP\t" + (i + 1) + "\t" + groups[i].Name);
            lines.Add("*PARAM\tGUID\tNAME\tDATATYPE\tDATACATEGORY\tGROUP\tVISIBLE\tDESCRIPTION\tUSERMODIFIABLE\tHIDEWHENNOVALUE");
            for (int i = 0; i < groups.Count; i++)
                foreach (ExternalDefinition d in groups[i].Definitions)
                    lines.Add(string.Join("\t", "PARAM", d.GUID.ToString(), d.Name, legacyTypes.FirstOrDefault(t => t.Value == d.GetDataType()).Key ?? d.GetDataType().TypeId,
                        "", (i + 1).ToString(), d.Visible ? "1" : "0", d.Description, "1", "0"));
            File.WriteAllLines(Filename, lines);
        }
    }

    public partial class DefinitionGroups : IEnumerable<DefinitionGroup>
    {
        private readonly DefinitionFile file;
        private readonly List<DefinitionGroup> groups = new List<DefinitionGroup>();
        internal DefinitionGroups(DefinitionFile file) { this.file = file; }

        internal DefinitionGroup Add(string name)
        {
            var group = new DefinitionGroup(file, name);
            groups.Add(group);
            return group;
        }

        public DefinitionGroup Create(string name)
        {
            DefinitionGroup group = Add(name);
            file.Save();
            return group;
        }

        public DefinitionGroup get_Item(string name) => groups.FirstOrDefault(g => g.Name == name);
        public int Size => groups.Count;
        public bool IsEmpty => groups.Count == 0;
        public IEnumerator<DefinitionGroup> GetEnumerator() => groups.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public partial class DefinitionGroup
    {
        internal DefinitionGroup(DefinitionFile file, string name)
        {
            Name = name;
            Definitions = new Definitions(file, this);
        }

        public string Name { get; }
        public Definitions Definitions { get; }
    }

    public partial class Definitions : IEnumerable<Definition>
    {
        private readonly DefinitionFile file;
        private readonly DefinitionGroup group;
        private readonly List<Definition> items = new List<Definition>();

        internal Definitions(DefinitionFile file, DefinitionGroup group)
        {
            this.file = file;
            this.group = group;
        }

        internal Definition Add(ExternalDefinitionCreationOptions options)
        {
            var d = new ExternalDefinition(options, group);
            items.Add(d);
            return d;
        }

        public Definition Create(ExternalDefinitionCreationOptions options)
        {
            if (items.Any(d => d.Name == options.Name))
                throw new ArgumentException("A definition with this name already exists in the group.");
            Definition d = Add(options);
            file.Save();
            return d;
        }

        public Definition get_Item(string name) => items.FirstOrDefault(d => d.Name == name);
        public int Size => items.Count;
        public bool IsEmpty => items.Count == 0;
        public IEnumerator<Definition> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
