using System;
using System.Drawing;
using System.Windows.Forms;
using TalvoNix.SecurityServices;

namespace TalvoNix.ServiceProviders.BidBuild
{
    public enum GroupLayoutOption
    {
        Priority1,
    }

    public enum IconSize
    {
        Size24X24,
    }

    public enum ControlType
    {
        DropDown,
    }

    /// <summary>
    /// A page of a window's command bar: a top-level item of the window's menu strip.
    /// </summary>
    public class RibbonPageInfo
    {
        private ToolStripMenuItem mItem;

        public RibbonPageInfo(ToolStripMenuItem item)
        {
            mItem = item;
        }

        public ToolStripMenuItem Item
        {
            get { return mItem; }
        }
    }

    /// <summary>
    /// A group of a page: the section of the page's drop-down that starts at a named separator.
    /// </summary>
    public class RibbonGroupInfo
    {
        private ToolStripMenuItem mPageItem;
        private ToolStripSeparator mMarker;

        public RibbonGroupInfo(ToolStripMenuItem pageItem, ToolStripSeparator marker)
        {
            mPageItem = pageItem;
            mMarker = marker;
        }

        public ToolStripMenuItem PageItem
        {
            get { return mPageItem; }
        }

        public ToolStripSeparator Marker
        {
            get { return mMarker; }
        }
    }

    /// <summary>
    /// A button of a group, or an item of a drop-down button.
    /// </summary>
    public class RibbonActionInfo
    {
        private ToolStripMenuItem mItem;

        public RibbonActionInfo(ToolStripMenuItem item)
        {
            mItem = item;
        }

        public ToolStripMenuItem Item
        {
            get { return mItem; }
        }
    }

    /// <summary>
    /// Finds and adds the command-bar items of the open windows of a type, on each window's menu
    /// strip: pages are its top-level items, groups separated sections of a page, buttons items of a
    /// group and sub-items the entries of a drop-down button. Everything is found by name. A window
    /// that is not open, or has no menu strip, has no pages; adding to a missing page, group or
    /// button adds nothing and gives null.
    /// </summary>
    public static class RibbonUtil
    {
        public static RibbonPageInfo FindPage(Type consumerType, string name)
        {
            foreach (MenuStrip menu in GetMenus(consumerType))
            {
                foreach (ToolStripItem item in menu.Items)
                {
                    if (item is ToolStripMenuItem && item.Name == name)
                        return new RibbonPageInfo((ToolStripMenuItem)item);
                }
            }
            return null;
        }

        public static RibbonGroupInfo FindGroup(Type consumerType, string name)
        {
            foreach (MenuStrip menu in GetMenus(consumerType))
            {
                foreach (ToolStripItem page in menu.Items)
                {
                    if (page is ToolStripMenuItem)
                    {
                        foreach (ToolStripItem item in ((ToolStripMenuItem)page).DropDownItems)
                        {
                            if (item is ToolStripSeparator && item.Name == name)
                                return new RibbonGroupInfo((ToolStripMenuItem)page, (ToolStripSeparator)item);
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// The group is added at the end of the page.
        /// </summary>
        public static RibbonGroupInfo AddGroup(RibbonPageInfo page, string name, string caption, GroupLayoutOption layoutOption)
        {
            if (page == null)
                return null;
            ToolStripSeparator marker = new ToolStripSeparator();
            marker.Name = name;
            marker.Text = caption;
            page.Item.DropDownItems.Add(marker);
            return new RibbonGroupInfo(page.Item, marker);
        }

        /// <summary>
        /// Finds a button or sub-item at any depth of the windows' menus.
        /// </summary>
        public static RibbonActionInfo FindButton(Type consumerType, string name)
        {
            foreach (MenuStrip menu in GetMenus(consumerType))
            {
                ToolStripMenuItem item = FindMenuItem(menu.Items, name);
                if (item != null)
                    return new RibbonActionInfo(item);
            }
            return null;
        }

        /// <summary>
        /// The button goes at the end of its group, before the next group's separator.
        /// </summary>
        public static RibbonActionInfo AddButton(RibbonGroupInfo group, string name, string caption, Image image, IconSize iconSize,
            string toolTip, ControlType controlType, bool enabled, bool beginGroup)
        {
            if (group == null)
                return null;
            ToolStripItemCollection items = group.PageItem.DropDownItems;
            int index = items.IndexOf(group.Marker) + 1;
            while (index < items.Count && !(items[index] is ToolStripSeparator && !string.IsNullOrEmpty(items[index].Name)))
                index++;
            ToolStripMenuItem item = CreateItem(name, caption, image, toolTip, enabled);
            if (beginGroup)
                items.Insert(index++, new ToolStripSeparator());
            items.Insert(index, item);
            return new RibbonActionInfo(item);
        }

        /// <summary>
        /// Choosing the sub-item runs the action of its window's type whose identifier is the
        /// sub-item's name (ActionRepository).
        /// </summary>
        public static RibbonActionInfo AddSubItem(RibbonActionInfo button, string name, string caption, Image image, string toolTip,
            bool enabled, bool beginGroup)
        {
            if (button == null)
                return null;
            ToolStripMenuItem item = CreateItem(name, caption, image, toolTip, enabled);
            item.Click += HandleSubItemClick;
            if (beginGroup && button.Item.DropDownItems.Count > 0)
                button.Item.DropDownItems.Add(new ToolStripSeparator());
            button.Item.DropDownItems.Add(item);
            return new RibbonActionInfo(item);
        }

        #region Private

        private static System.Collections.Generic.List<MenuStrip> GetMenus(Type consumerType)
        {
            System.Collections.Generic.List<MenuStrip> menus = new System.Collections.Generic.List<MenuStrip>();
            foreach (Form form in Application.OpenForms)
            {
                if (consumerType.IsInstanceOfType(form))
                {
                    MenuStrip menu = form.MainMenuStrip;
                    if (menu == null)
                    {
                        foreach (Control control in form.Controls)
                        {
                            if (control is MenuStrip)
                            {
                                menu = (MenuStrip)control;
                                break;
                            }
                        }
                    }
                    if (menu != null)
                        menus.Add(menu);
                }
            }
            return menus;
        }

        private static ToolStripMenuItem FindMenuItem(ToolStripItemCollection items, string name)
        {
            foreach (ToolStripItem item in items)
            {
                ToolStripMenuItem menuItem = item as ToolStripMenuItem;
                if (menuItem != null)
                {
                    if (menuItem.Name == name)
                        return menuItem;
                    ToolStripMenuItem found = FindMenuItem(menuItem.DropDownItems, name);
                    if (found != null)
                        return found;
                }
            }
            return null;
        }

        private static void HandleSubItemClick(object sender, EventArgs e)
        {
            ToolStripItem item = (ToolStripItem)sender;
            ToolStripItem page = item;
            while (page.OwnerItem != null)
                page = page.OwnerItem;
            Form form = (page.Owner == null ? null : page.Owner.FindForm());
            if (form != null)
            {
                TalvoNix.SecurityServices.Action action = ActionRepository.Instance.GetAction(form.GetType(), item.Name);
                action.Execute(new ActionEventArgs(action, form, item, InterfaceFlags.MenuItem));
            }
        }

        private static ToolStripMenuItem CreateItem(string name, string caption, Image image, string toolTip, bool enabled)
        {
            ToolStripMenuItem item = new ToolStripMenuItem(caption, image);
            item.Name = name;
            item.ToolTipText = toolTip;
            item.Enabled = enabled;
            return item;
        }

        #endregion // Private
    }
}
