/*
 * Describes, for each supported WinForms control and tool-strip type, how the translator walks it:
 * which string properties hold translatable text, which child objects to descend into, and which
 * event reports children added later. Each class carries the reflector attribute, so
 * MultiLanguageSupport can find it by scanning the assembly, create it and then pick one reflector
 * per object by that object's runtime type. GetStringProperties returns PropertyInfo objects that
 * the walker reads and writes on the live instance, and GetSubObjects feeds the recursive walk.
 * Where a reflector subscribes to an add event, its handler passes the new child to
 * InvokeOnControlAdded, which the support object turns into a translation pass for that child.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace MultiLanguageSupportLib
{
    /// <summary>
    /// Button text is translated, but no children are walked and no add event is hooked, because
    /// the inherited defaults return no sub-objects and register nothing.
    /// </summary>
    [MultiLanguageClassReflector]
    public class ButtonClassReflector : AbstractClassReflector<Button>
    {
        public override string GetName(Button obj)
        {
            return obj.Name;
        }

        public override IEnumerable<PropertyInfo> GetStringProperties()
        {
            yield return typeof(Button).GetProperty("Text");
        }
    }

    /// <summary>
    /// No string property is listed, so a context menu's own Text is left alone and only its items
    /// are walked and translated.
    /// </summary>
    [MultiLanguageClassReflector]
    public class ContextMenuStripClassReflector : AbstractClassReflector<ContextMenuStrip>
    {
        public override string GetName(ContextMenuStrip obj)
        {
            return obj.Name;
        }

        public override IEnumerable<object> GetSubObjects(ContextMenuStrip obj)
        {
            // Items can hold any ToolStripItem, and each one is looked up by its own runtime type
            // during the walk. A ToolStripSeparator, for instance, has no matching reflector, so
            // it is logged and skipped.
            return obj.Items.Cast<object>();
        }

        public override void RegisterOnControlAdded(ContextMenuStrip obj)
        {
            // ItemAdded fires for items inserted after the first walk, and the handler passes each
            // one on so the new item is translated when it arrives.
            obj.ItemAdded += OnItemAdded;
        }

        private void OnItemAdded(object sender, ToolStripItemEventArgs e)
        {
            this.InvokeOnControlAdded(e.Item);
        }
    }

    /// <summary>
    /// Acts as the fallback for any Control subclass without a reflector of its own, since the
    /// lookup accepts base-type matches. A TextBox, for example, gets its Text translated and its
    /// Controls walked through this class.
    /// </summary>
    [MultiLanguageClassReflector]
    public class ControlClassReflector : AbstractClassReflector<Control>
    {
        public override string GetName(Control obj)
        {
            return obj.Name;
        }

        public override IEnumerable<PropertyInfo> GetStringProperties()
        {
            yield return typeof(Control).GetProperty("Text");
        }

        public override IEnumerable<object> GetSubObjects(Control obj)
        {
            return obj.Controls.Cast<object>();
        }

        public override void RegisterOnControlAdded(Control obj)
        {
            // The walker registers each object at most once, so this handler is not attached twice
            // to the same control even when the control is walked again.
            obj.ControlAdded += OnControlAdded;
        }

        private void OnControlAdded(object sender, ControlEventArgs e)
        {
            this.InvokeOnControlAdded(e.Control);
        }

    }

    [MultiLanguageClassReflector]
    public class FormClassReflector : AbstractClassReflector<Form>
    {
        public override string GetName(Form obj)
        {
            return obj.Name;
        }

        public override IEnumerable<PropertyInfo> GetStringProperties()
        {
            yield return typeof(Form).GetProperty("Text");
        }

        public override IEnumerable<object> GetSubObjects(Form obj)
        {
            // Only Controls is walked, so a menu strip on the form is reached when it sits in that
            // collection.
            return obj.Controls.Cast<object>();
        }

        public override void RegisterOnControlAdded(Form obj)
        {
            obj.ControlAdded += OnControlAdded;
        }

        private void OnControlAdded(object sender, ControlEventArgs e)
        {
            this.InvokeOnControlAdded(e.Control);
        }
    }

    /// <summary>
    /// The group box caption is translated, and its child controls are walked and watched for
    /// additions, the same as for a plain control.
    /// </summary>
    [MultiLanguageClassReflector]
    public class GroupBoxClassReflector : AbstractClassReflector<GroupBox>
    {
        public override string GetName(GroupBox obj)
        {
            return obj.Name;
        }

        public override IEnumerable<PropertyInfo> GetStringProperties()
        {
            yield return typeof(GroupBox).GetProperty("Text");
        }

        public override IEnumerable<object> GetSubObjects(GroupBox obj)
        {
            return obj.Controls.Cast<object>();
        }

        public override void RegisterOnControlAdded(GroupBox obj)
        {
            obj.ControlAdded += OnControlAdded;
        }

        private void OnControlAdded(object sender, ControlEventArgs e)
        {
            this.InvokeOnControlAdded(e.Control);
        }
    }

    /// <summary>
    /// Only the label's Text is translated, because a label has no children to walk and no add
    /// event is hooked.
    /// </summary>
    [MultiLanguageClassReflector]
    public class LabelClassReflector : AbstractClassReflector<Label>
    {
        public override string GetName(Label obj)
        {
            return obj.Name;
        }

        public override IEnumerable<PropertyInfo> GetStringProperties()
        {
            yield return typeof(Label).GetProperty("Text");
        }
    }

    /// <summary>
    /// The MDI client's children are taken from MdiChildren, the MDI child forms, rather than from
    /// Controls, so each open child form is walked when the parent form is translated.
    /// </summary>
    [MultiLanguageClassReflector]
    public class MdiClientClassReflector : AbstractClassReflector<MdiClient>
    {
        public override string GetName(MdiClient obj)
        {
            return obj.Name;
        }

        public override IEnumerable<PropertyInfo> GetStringProperties()
        {
            yield return typeof(MdiClient).GetProperty("Text");
        }

        public override IEnumerable<object> GetSubObjects(MdiClient obj)
        {
            return obj.MdiChildren.Cast<object>();
        }

        public override void RegisterOnControlAdded(MdiClient obj)
        {
            // A child form attached later raises ControlAdded on the client, which sends that form
            // through its own translation pass.
            obj.ControlAdded += OnControlAdded;
        }

        private void OnControlAdded(object sender, ControlEventArgs e)
        {
            this.InvokeOnControlAdded(e.Control);
        }
    }

    /// <summary>
    /// The lookup prefers an exact type match, so menu strips are handled here rather than by the
    /// ToolStrip or Control reflectors. The behaviour is the same as for a tool strip.
    /// </summary>
    [MultiLanguageClassReflector]
    public class MenuStripClassReflector : AbstractClassReflector<MenuStrip>
    {
        public override string GetName(MenuStrip obj)
        {
            return obj.Name;
        }

        public override IEnumerable<PropertyInfo> GetStringProperties()
        {
            yield return typeof(MenuStrip).GetProperty("Text");
        }

        public override IEnumerable<object> GetSubObjects(MenuStrip obj)
        {
            return obj.Items.Cast<object>();
        }

        public override void RegisterOnControlAdded(MenuStrip obj)
        {
            obj.ItemAdded += OnItemAdded;
        }

        private void OnItemAdded(object sender, ToolStripItemEventArgs e)
        {
            this.InvokeOnControlAdded(e.Item);
        }
    }

    /// <summary>
    /// Menu items carry two translatable strings, the caption and the tooltip.
    /// </summary>
    [MultiLanguageClassReflector]
    public class ToolStripMenuItemClassReflector : AbstractClassReflector<ToolStripMenuItem>
    {
        public override string GetName(ToolStripMenuItem obj)
        {
            return obj.Name;
        }

        public override IEnumerable<PropertyInfo> GetStringProperties()
        {
            yield return typeof(ToolStripMenuItem).GetProperty("Text");
            yield return typeof(ToolStripMenuItem).GetProperty("ToolTipText");
        }

        public override IEnumerable<object> GetSubObjects(ToolStripMenuItem obj)
        {
            // Drop-down entries are walked recursively, so nested submenus are translated at any
            // depth. No add event is hooked, so entries added to a drop-down after the walk are
            // not reported.
            return obj.DropDownItems.Cast<object>();
        }
    }

    /// <summary>
    /// A StatusStrip has no reflector of its own and matches both this reflector and the Control
    /// reflector as base types. The lookup takes whichever of the two was registered later.
    /// </summary>
    [MultiLanguageClassReflector]
    public class ToolStripClassReflector : AbstractClassReflector<ToolStrip>
    {
        public override string GetName(ToolStrip obj)
        {
            return obj.Name;
        }

        public override IEnumerable<PropertyInfo> GetStringProperties()
        {
            yield return typeof(ToolStrip).GetProperty("Text");
        }

        public override IEnumerable<object> GetSubObjects(ToolStrip obj)
        {
            return obj.Items.Cast<object>();
        }

        public override void RegisterOnControlAdded(ToolStrip obj)
        {
            obj.ItemAdded += OnItemAdded;
        }

        private void OnItemAdded(object sender, ToolStripItemEventArgs e)
        {
            this.InvokeOnControlAdded(e.Item);
        }
    }

    /// <summary>
    /// A tool-strip button is a leaf: its caption and tooltip are translated, and nothing below it
    /// is walked.
    /// </summary>
    [MultiLanguageClassReflector]
    public class ToolStripButtonClassReflector : AbstractClassReflector<ToolStripButton>
    {
        public override string GetName(ToolStripButton obj)
        {
            return obj.Name;
        }

        public override IEnumerable<PropertyInfo> GetStringProperties()
        {
            yield return typeof(ToolStripButton).GetProperty("Text");
            yield return typeof(ToolStripButton).GetProperty("ToolTipText");
        }
    }

    [MultiLanguageClassReflector]
    public class ToolStripSplitButtonClassReflector : AbstractClassReflector<ToolStripSplitButton>
    {
        public override string GetName(ToolStripSplitButton obj)
        {
            return obj.Name;
        }

        public override IEnumerable<PropertyInfo> GetStringProperties()
        {
            yield return typeof(ToolStripButton).GetProperty("Text");
            yield return typeof(ToolStripButton).GetProperty("ToolTipText");
        }

        public override IEnumerable<object> GetSubObjects(ToolStripSplitButton obj)
        {
            // The split button's drop-down entries are walked the same way as a menu item's.
            return obj.DropDownItems.Cast<object>();
        }
    }

    /// <summary>
    /// Also serves ToolStripStatusLabel, which derives from ToolStripLabel and has no other
    /// reflector among its base types.
    /// </summary>
    [MultiLanguageClassReflector]
    public class ToolStripLabelClassReflector : AbstractClassReflector<ToolStripLabel>
    {
        public override string GetName(ToolStripLabel obj)
        {
            return obj.Name;
        }

        public override IEnumerable<PropertyInfo> GetStringProperties()
        {
            yield return typeof(ToolStripButton).GetProperty("Text");
            yield return typeof(ToolStripButton).GetProperty("ToolTipText");
        }
    }

    /// <summary>
    /// No string property is listed, so a panel's own Text is not translated. The panel only passes
    /// the walk on to its child controls and watches for new ones.
    /// </summary>
    [MultiLanguageClassReflector]
    public class PanelClassReflector : AbstractClassReflector<Panel>
    {
        public override string GetName(Panel obj)
        {
            return obj.Name;
        }

        public override IEnumerable<object> GetSubObjects(Panel obj)
        {
            return obj.Controls.Cast<object>();
        }

        public override void RegisterOnControlAdded(Panel obj)
        {
            obj.ControlAdded += OnControlAdded;
        }

        private void OnControlAdded(object sender, ControlEventArgs e)
        {
            this.InvokeOnControlAdded(e.Control);
        }
    }

    /// <summary>
    /// The exact-type lookup picks this reflector over the Panel one for table layouts, and it
    /// behaves the same way.
    /// </summary>
    [MultiLanguageClassReflector]
    public class TableLayoutPanelClassReflector : AbstractClassReflector<TableLayoutPanel>
    {
        public override string GetName(TableLayoutPanel obj)
        {
            return obj.Name;
        }

        public override IEnumerable<object> GetSubObjects(TableLayoutPanel obj)
        {
            return obj.Controls.Cast<object>();
        }

        public override void RegisterOnControlAdded(TableLayoutPanel obj)
        {
            obj.ControlAdded += OnControlAdded;
        }

        private void OnControlAdded(object sender, ControlEventArgs e)
        {
            this.InvokeOnControlAdded(e.Control);
        }
    }

    [MultiLanguageClassReflector]
    public class UserControlClassReflector : AbstractClassReflector<UserControl>
    {
        public override string GetName(UserControl obj)
        {
            return obj.Name;
        }

        public override IEnumerable<PropertyInfo> GetStringProperties()
        {
            yield return typeof(UserControl).GetProperty("Text");
        }

        /// <summary>
        /// Written as an iterator, so the context menu is yielded first and then each child
        /// control, all lazily as the walker pulls them.
        /// </summary>
        public override IEnumerable<object> GetSubObjects(UserControl obj)
        {
            // contextmenu
            if ( obj.ContextMenuStrip != null )
            {
                // The context menu is not part of Controls, so it is yielded here explicitly.
                // Without this step its items would not be reached from the user control.
                yield return obj.ContextMenuStrip;
            }

            foreach(var control in obj.Controls)
            {
                yield return control;
            }
        }

        public override void RegisterOnControlAdded(UserControl obj)
        {
            // Controls added later are reported and translated just like children of a plain
            // control.
            obj.ControlAdded += OnControlAdded;
        }

        private void OnControlAdded(object sender, ControlEventArgs e)
        {
            this.InvokeOnControlAdded(e.Control);
        }
    }
}
