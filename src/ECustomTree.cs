/*
 * Plain data holder for one node of a custom tree: an Id and a ParentId linking it to its parent,
 * display text, tooltip, image and navigation links, a sort key, a module tag, a level number and
 * flags. It has no behavior; code that builds or renders the tree fills and reads these
 * properties.
 */
namespace Ant.Common
{
    public class ECustomTree
    {
        #region "fields"

        private string id;
        private string parentId;
        private string name;
        private string title;


        #endregion

        #region "properties"

        public string Id
        {
            set { id = value; }
            get { return id; }
        }

        public string ParentId
        {
            set { parentId = value; }
            get { return parentId; }
        }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            set { name = value; }
            get { return name; }
        }

        private string _tooltip;
        public string ImageUrl
        {
            set { _imageurl = value; }
            get { return _imageurl; }
        }

        public string Tooltip
        {
            set { _tooltip = value; }
            get { return _tooltip; }
        }

        private string _imageurl;
        public string Notes
        {
            set { _notes = value; }
            get { return _notes; }
        }

        private string _notes;
        /// <summary>
        /// SortIndex is a string, so sorting by it compares text: 10 sorts before 9 unless values
        /// are padded to equal length.
        /// </summary>
        public string SortIndex
        {
            set { _sortindex = value; }
            get { return _sortindex; }
        }

        private string _sortindex;
        public string NavigateUrl
        {
            set { _navigateurl = value; }
            get { return _navigateurl; }
        }

        private string _navigateurl;
        public string Module
        {
            set { _module = value; }
            get { return _module; }
        }

        public int TreeLevel
        {
            set { treeLevel = value; }
            get { return treeLevel; }
        }

        /// <summary>
        /// A node created without setting them has TreeLevel 0, Enabled true, and IsTreeLeaf and
        /// Show false.
        /// </summary>
        private int treeLevel = 0;

        public bool Enabled
        {
            set { enabled = value; }
            get { return enabled; }
        }

        public bool IsTreeLeaf
        {
            set { isTreeLeaf = value; }
            get { return isTreeLeaf; }
        }

        private bool isTreeLeaf = false;

        private bool enabled = true;

        private string _module;
        public bool Show { get { return _show; } set { _show = value; } }

        private bool _show;

        #endregion

    }
}
