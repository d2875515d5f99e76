/*
 * Writes an encrypted request file. Execute builds the request from the flow data and asks where
 * to save it. After a successful save the overridable Complete runs; otherwise the user is asked
 * whether to cancel, or the dialog is shown again. Subclasses override GenerateRequest to add
 * installation ids and Complete to call the matching offline handler.
 */
using System;
using System.IO;
using Pridelio.ActivationTool.Properties;
using System.Windows.Forms;
using System.Xml;
using Pridelio.Shared;

namespace Pridelio.ActivationTool.Core.Offline.Base
{
    class RequestProcess : BaseOfflineProcess
    {
        #region Constructors

        public RequestProcess() { }
        
        public RequestProcess(IOfflineProcess next)
            : base(next)
		{
		}

		#endregion Constructors

		#region Methods

		public override void Execute(OfflineFlowData context)
        {
            bool canContinue;
            RequestFileData requestData = this.GenerateRequest(context);
            do
            {
                canContinue = true;
                // The loop repeats only if a callback set canContinue to false before Show
                // returned: the folder dialog was dismissed, or the save failed and the user chose
                // not to cancel.
                SaveRequestDialog.Show(context.UiOwner, Resources.SaveRequestMessageText, selectedPath =>
                {
                    using (var folderBrowserDialog = new FolderBrowserDialog())
                    {
                        if (folderBrowserDialog.ShowDialog(context.UiOwner) == DialogResult.OK)
                        {
                            if (this.SaveRequest(context.XmlRsaManager, this.GetFullPath(folderBrowserDialog.SelectedPath, requestData.ProcessType), requestData))
                            {
                                this.Complete(context);
                                return;
                            }
                            if (this.CancelMessage(context, Resources.RequestNotSavedMessageText))
                            {
                                this.Cancel(context);
                            }
                            else
                            {
                                canContinue = false;
                            }
                        }
                        else
                        {
                            canContinue = false;
                        }
                    }
                }, r => 
                    this.Cancel(context));
            } while (!canContinue);
        }

        protected virtual RequestFileData GenerateRequest(OfflineFlowData context)
        {
            return new RequestFileData()
            {
                ClientMachineId = context.ClientMachineId,
                ProcessType = context.ProcessType,
                Token = context.Token,
                SWIDs = context.SWIDs
            };
        }

        /// <summary>
        /// Any exception from serializing, creating the file or encrypting gives false instead of
        /// being thrown, so Execute can let the user choose what to do next.
        /// </summary>
        protected bool SaveRequest(XmlRsaManager xmlRsaManager, string fileName, RequestFileData request)
        {
            bool success = false;
            try
            {
                XmlDocument doc = SerializationHelper.SerializeToXML(request);
                // CreateNew fails if the file already exists. Since file names carry only minutes,
                // a second save into the same folder within the same minute returns false.
                using (FileStream stream = new FileStream(fileName, FileMode.CreateNew, FileAccess.Write))
                {
                    xmlRsaManager.Encrypt(doc, stream);
                }
                success = true;
            }
            catch (Exception) { }
            return success;
        }

        protected string GetFullPath(string path, LicenseProcessType processType)
        {
            // The name is day-month-year_hour-minute, the machine name and the process type's name
            // joined by underscores, with the extension .req.
            return Path.Combine(path, string.Format("{0}_{1}_{2}.req", DateTime.Now.ToString("dd-MM-yyyy_HH-mm"), Environment.MachineName, processType));
        }

		#endregion Methods
	}
}
