/*
 * Tree node for the server explorer that carries a directory path alongside its text.
 */
using System.Windows.Forms;

namespace LORDELIX.Opus.Minor.Tools.ServerExplorer
{
    public class ucServerExplorerTreeNode : TreeNode
    {
        private string _directoryPath = null;

        public string DirectoryPath
        {
            get { return _directoryPath; }
            set { _directoryPath = value; }
        }
    }
}
