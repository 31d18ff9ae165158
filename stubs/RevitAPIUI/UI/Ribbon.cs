// Stand-in for Autodesk Revit's API (RevitAPIUI.dll): the controlled application keeps the ribbon (tabs, panels,
// buttons with their command class names) and the events the add-in registers. Only what Simplicity calls,
// plus the host's members marked "stand-in's own".
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Events;

namespace Autodesk.Revit.UI
{
    public partial class UIControlledApplication
    {
        private readonly Ribbon ribbon = new Ribbon();

        /// <summary>Stand-in's own: what Revit hands the add-in at start-up; each one is a new Revit session.</summary>
        public UIControlledApplication(ControlledApplication application)
        {
            ControlledApplication = application;
            Ribbon.Current = ribbon;
        }

        public ControlledApplication ControlledApplication { get; }
        public AddInId ActiveAddInId => ControlledApplication.ActiveAddInId;

        public event EventHandler<IdlingEventArgs> Idling;

        public void CreateRibbonTab(string tabName)
        {
            // This stub refuses only a name already added here, with System.ArgumentException;
            // Revit throws Autodesk.Revit.Exceptions.ArgumentException and also refuses an empty
            // name and the names of its own tabs.
            if (ribbon.Tabs.ContainsKey(tabName)) throw new ArgumentException("A tab with this name already exists.");
            ribbon.Tabs[tabName] = new List<RibbonPanel>();
        }

        public RibbonPanel CreateRibbonPanel(string tabName, string panelName)
        {
            if (!ribbon.Tabs.TryGetValue(tabName, out List<RibbonPanel> panels))
                throw new ArgumentException("There is no tab with this name.");
            if (panels.Any(p => p.Name == panelName)) throw new ArgumentException("A panel with this name already exists.");
            var panel = new RibbonPanel(tabName, panelName);
            panels.Add(panel);
            return panel;
        }


        public List<RibbonPanel> GetRibbonPanels(string tabName) =>
            ribbon.Tabs.TryGetValue(tabName, out List<RibbonPanel> panels) ? panels.ToList() : throw new ArgumentException("There is no tab with this name.");

        /// <summary>Stand-in's own: the names of the tabs, as the user sees them.</summary>
        public IList<string> GetRibbonTabNames() => ribbon.Tabs.Keys.ToList();

        /// <summary>Stand-in's own: Revit raises Idling when it has nothing to do; the host calls this then.</summary>
        public void RaiseIdling(UIApplication application) => Idling?.Invoke(application, new IdlingEventArgs());

    }

    /// <summary>The ribbon of a Revit session.</summary>
    internal class Ribbon
    {
        internal const string AddInsTab = "Add-Ins";
        internal static Ribbon Current = new Ribbon();
        internal readonly Dictionary<string, List<RibbonPanel>> Tabs = new Dictionary<string, List<RibbonPanel>> { { AddInsTab, new List<RibbonPanel>() } };

        internal static bool HasCommand(string name) =>
            Current.Tabs.SelectMany(t => t.Value).SelectMany(p => p.GetItems()).Any(i => i.CommandNames().Contains(name));
    }

    public partial class RibbonPanel
    {
        private readonly List<RibbonItem> items = new List<RibbonItem>();

        internal RibbonPanel(string tab, string name)
        {
            Tab = tab;
            Name = name;
        }

        internal string Tab { get; }
        public string Name { get; }

        public RibbonItem AddItem(RibbonItemData itemData)
        {
            if (items.Any(i => i.Name == itemData.Name)) throw new ArgumentException("An item with this name already exists.");
            RibbonItem item = itemData.Create(this);
            items.Add(item);
            return item;
        }

        public IList<RibbonItem> GetItems() => items.ToList();
    }

    public abstract partial class RibbonItemData
    {
        protected RibbonItemData(string name) { Name = name; }
        public string Name { get; }
        public string ToolTip { get; set; }
        internal abstract RibbonItem Create(RibbonPanel panel);
    }

    public abstract partial class ButtonData : RibbonItemData
    {
        // held as object: an ImageSource needs WPF, which loads only where the image is used
        internal object image, largeImage;
        protected ButtonData(string name, string text) : base(name) { Text = text; }
        public string Text { get; set; }
        public ImageSource Image { get => (ImageSource)image; set => image = value; }
        public ImageSource LargeImage { get => (ImageSource)largeImage; set => largeImage = value; }
    }

    public partial class PushButtonData : ButtonData
    {
        public PushButtonData(string name, string text, string assemblyName, string className) : base(name, text)
        {
            AssemblyName = assemblyName;
            ClassName = className;
        }
        public string AssemblyName { get; set; }
        public string ClassName { get; set; }
        internal override RibbonItem Create(RibbonPanel panel) => new PushButton(panel, this);
    }

    public partial class SplitButtonData : ButtonData
    {
        public SplitButtonData(string name, string text) : base(name, text) { }
        internal override RibbonItem Create(RibbonPanel panel) => new SplitButton(panel, this);
    }

    public abstract partial class RibbonItem
    {
        protected RibbonItem(RibbonPanel panel, RibbonItemData data)
        {
            Panel = panel;
            Name = data.Name;
            ToolTip = data.ToolTip;
        }

        internal RibbonPanel Panel { get; }
        public string Name { get; }
        public string ItemText { get; set; }
        public string ToolTip { get; set; }

        /// <summary>The names Revit gives the commands of this item (CustomCtrl_%...%tab%panel%[group%]button).</summary>
        internal virtual IEnumerable<string> CommandNames() => Enumerable.Empty<string>();
        protected string Prefix => "CustomCtrl_%CustomCtrl_%CustomCtrl_%" + Panel.Tab + "%" + Panel.Name + "%";
    }

    public partial class PushButton : RibbonItem
    {
        internal PushButton(RibbonPanel panel, PushButtonData data, string group = null) : base(panel, data)
        {
            ItemText = data.Text;
            AssemblyName = data.AssemblyName;
            ClassName = data.ClassName;
            image = data.image;
            largeImage = data.largeImage;
            Group = group;
        }

        private object image, largeImage;
        internal string Group { get; }
        public string AssemblyName { get; set; }
        public string ClassName { get; set; }
        public ImageSource Image { get => (ImageSource)image; set => image = value; }
        public ImageSource LargeImage { get => (ImageSource)largeImage; set => largeImage = value; }
        internal override IEnumerable<string> CommandNames() =>
            new[] { (Prefix + (Group == null ? "" : Group + "%") + Name).Replace(" ", "") };
    }

    public partial class PulldownButton : RibbonItem
    {
        protected readonly List<PushButton> buttons = new List<PushButton>();

        internal PulldownButton(RibbonPanel panel, ButtonData data) : base(panel, data) { ItemText = data.Text; }

        public PushButton AddPushButton(PushButtonData buttonData)
        {
            var button = new PushButton(Panel, buttonData, Name);
            buttons.Add(button);
            return button;
        }

        public IList<PushButton> GetItems() => buttons.ToList();
        internal override IEnumerable<string> CommandNames() => buttons.SelectMany(b => b.CommandNames());
    }

    public partial class SplitButton : PulldownButton
    {
        /// <summary>
        /// This stub has no members of its own, unlike Revit's SplitButton, which has CurrentButton
        /// and IsSynchronizedWithCurrentItem.
        /// </summary>
        internal SplitButton(RibbonPanel panel, SplitButtonData data) : base(panel, data) { }
    }
}

namespace Autodesk.Revit.UI
{
    public partial class ComboBox : RibbonItem
    {
        /// <summary>
        /// This stub has no members, and no data class creates one; Revit's ComboBox has AddItem
        /// and Current to hold and pick its members.
        /// </summary>
        internal ComboBox(RibbonPanel panel, RibbonItemData data) : base(panel, data) { }
    }
}

namespace Autodesk.Revit.UI
{
    public partial class TextBoxData : RibbonItemData
    {
        public TextBoxData(string name) : base(name) { }
        internal override RibbonItem Create(RibbonPanel panel) => new TextBox(panel, this);
    }

    public partial class TextBox : RibbonItem
    {
        internal TextBox(RibbonPanel panel, TextBoxData data) : base(panel, data) { }
        public object Value { get; set; }
    }
}
