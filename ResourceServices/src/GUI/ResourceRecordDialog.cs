/*
 * Keeps the record dialog controller given to Init and forwards cost-source tab selection to it
 * when it is a resource record controller.
 */
using TalvoNix.JobServices;
using TalvoNix.UserInterface;

namespace TalvoNix.ResourceServices.GUI
{
    public class ResourceRecordDialog : UserInterface.ResourceRecordForm, IRecordDialog, IQuoteableRecordDialog, INavigableRecord
    {
        /// <summary>
        /// Null until Init runs; nothing else in this class assigns it.
        /// </summary>
        private RecordDialogController mRecordDialogController;

        public ResourceRecordDialog()
            : base()
        {
        }

        #region IControllableForm Members

        public void Init(RecordDialogController controller)
        {
            mRecordDialogController = controller;
        }

        #endregion

        #region IDisposableForm Members

        public override void HDDispose()
        {
            base.HDDispose();
        }

        #endregion

        #region IQuoteableRecordDialog Members

        /// <summary>
        /// Selects the tab for a non-quote cost source when costSource.IsQuote is false; other
        /// controller types ignore the call.
        /// </summary>
        public void SetSelectedCostSourceTab(CostSource costSource)
        {
            // The type test is also false while the controller is still null, so a call before
            // Init changes no tab.
            if (mRecordDialogController is ResourceRecordDialogController)
            {
                ((ResourceRecordDialogController)mRecordDialogController).SetSelectedTab(!costSource.IsQuote);
            }
        }

        #endregion
    }
}
