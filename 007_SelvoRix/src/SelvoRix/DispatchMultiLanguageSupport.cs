/*
 * Registers this assembly and three others with the multi-language support base as allowed
 * assemblies, and shows a message box before handing translation-table export to the base class.
 */
using MultiLanguageSupportLib;

namespace SelvoRix
{
    public class DispatchMultiLanguageSupport : MultiLanguageSupport
    {
        public DispatchMultiLanguageSupport()
            : base()
        {
            AllowAssembly(typeof(DispatchMultiLanguageSupport));
            AllowAssembly(typeof(TurboVUi_Client.VUiTelemetry));
            AllowAssembly(typeof(Shared.SharedUserSettings));
            AllowAssembly(typeof(Shared.DispatchSystembutton));
        }

        /// <summary>
        /// This method hides the base method rather than overriding it, so a call through a
        /// base-typed reference skips the message box.
        /// </summary>
        public void ExportTranslationTable(string str)
        {
            System.Windows.Forms.MessageBox.Show("Export translation");
            base.ExportTranslationTable(str);
        }
    }
}
