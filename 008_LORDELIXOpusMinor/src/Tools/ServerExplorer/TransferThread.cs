/*
 * Links a transfer form to the ThreadBase action step, so StartTransfer runs only when the base
 * DoAction returns true.
 */
namespace LORDELIX.Opus.Minor.Tools.ServerExplorer
{
    class TransferThread : Pattern.ThreadBase
    {
        frmFileTransfer _parent;

        internal TransferThread(frmFileTransfer parent)
        {
            _parent = parent;
        }

        protected override bool DoAction()
        {
            if (!base.DoAction())
                return false;
            _parent.StartTransfer();

            return true;
        }
    }
}
