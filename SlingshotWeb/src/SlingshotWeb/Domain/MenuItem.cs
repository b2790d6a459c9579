/*
 * Node of the navigation tree. ParentId holds the parent's ID, and Children is a public field that
 * stays null until a list is assigned.
 */
using System.Collections.Generic;

namespace Slingshot.Domain {
    public class MenuItem {
        public int ID { get; set; }
        public int MenuItemID { get; set; }

        public int ParentId { get; set; }
        public string Text { get; set; }
        public int Sequence { get; set; }
        public string Description { get; set; }
        public List<MenuItem> Children = null;
        public string Page { get; set; }

    }
}
