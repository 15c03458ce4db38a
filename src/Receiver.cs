/*
 * A web-scoped SharePoint feature receiver that swaps the web's core.css stylesheet. On activation
 * it customizes core.css, keeps the existing file under an archive name, and overwrites core.css
 * with VASC-core.css from the web's _styles folder. On deactivation it reverts core.css. Install
 * and uninstall only write an event log entry. Errors in activation and deactivation are caught
 * and logged through logMessage, not rethrown.
 */
using System;
using Microsoft.SharePoint;
using System.Diagnostics;

namespace VASCSiteAction
{
    class Receiver : SPFeatureReceiver
    {

        public override void FeatureActivated(SPFeatureReceiverProperties properties)
        {
            try
            {

                SPWeb _web = (SPWeb)properties.Feature.Parent;
                // Feature scoped to Web level so the parent can cast to an SPWeb                

                _web.CustomizeCss("core.css");
                _web.Update();

                // Copy master CSS file - in case you want to revert to it
                try
                {
                    SPFile core_archive = _web.Folders["_styles"].Files["core.css"];
                    // The overwrite flag is false, so if an archive already exists from an earlier
                    // activation, the copy fails and the empty catch ignores it, keeping the first
                    // archive.
                    core_archive.CopyTo("_styles/core-archive-VASC.css", false);
                }
                catch { }

                // Set new file to master CSS styles
                SPFile VASCcore = _web.Folders["_styles"].Files["VASC-core.css"];
                // This must follow the archive step because overwriting core.css first would lose
                // its earlier contents.
                VASCcore.CopyTo("_styles/core.css", true);

            }
            catch (SPException ex)
            {
                // Errors are only logged, so the activation call returns normally even when the
                // stylesheet swap did not happen.
                logMessage(ex.Message, EventLogEntryType.Error);
            }
            catch (Exception ex)
            {
                logMessage(ex.Message, EventLogEntryType.Error);
            }

        }

        public override void FeatureDeactivating(SPFeatureReceiverProperties properties)
        {
            try
            {
                SPWeb _web = (SPWeb)properties.Feature.Parent;
                // Revert customized CSS file 
                // Only core.css is reverted; the archive copy is left where it is.
                _web.RevertCss("core.css");
                _web.Update();
            }
            catch (SPException ex)
            {
                logMessage(ex.Message, EventLogEntryType.Error);
            }
            catch (Exception ex)
            {
                logMessage(ex.Message, EventLogEntryType.Error);
            }
        }

        public override void FeatureInstalled(SPFeatureReceiverProperties properties)
        {
            logMessage("View All Site Content (VASC) Site Action feature installed", EventLogEntryType.SuccessAudit);
        }

        public override void FeatureUninstalling(SPFeatureReceiverProperties properties)
        {
            logMessage("View All Site Content (VASC) Site Action uninstalling", EventLogEntryType.Information);
        }

        private void logMessage(string message, EventLogEntryType type)
        {
            // Registers the "SharePoint" source under the Application log if it is missing, then
            // writes every message under that source.
            if (!EventLog.SourceExists("SharePoint"))
                EventLog.CreateEventSource("SharePoint", "Application");
            EventLog.WriteEntry("SharePoint", message, type);

        }
    }
}
