/*
 * Imports a comma-separated translation table written in Latin-1 into the static TranslationTable,
 * checks how lookups match, exports the table again as UTF-8, and re-imports a UTF-8 file with
 * non-Latin text. Because TranslationTable is static, the finally block clears it so that other
 * tests start empty.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using MultiLanguageSupportLib;
using Xunit;

namespace Tests.MultiLanguageSupportLib
{
    public class TranslationTests
    {
        /// <summary>
        /// The import file is written in Latin-1 so that the accented translation is a single byte
        /// per character, unlike the UTF-8 export.
        /// </summary>
        private static readonly Encoding Latin1 = Encoding.GetEncoding("iso-8859-1");

        [Fact]
        public void AnImportedTableTranslatesAndIsWrittenBackOnExport()
        {
            string csv = Path.GetTempFileName();
            try
            {
                // Four rows: two plain rows, one row with an empty translation, and one whose
                // source text is quoted because it holds a comma.
                File.WriteAllText(csv, "Open Layout...,Ouvrir la disposition...\r\nExit,Quitter\r\nSave,\r\n\"Lock, Screen\",Écran verrouillé\r\n", Latin1);
                using (MultiLanguageSupport support = new MultiLanguageSupport())
                {
                    support.ImportTranslationTable(csv);
                    // The lookup trims the text and ignores case, so " open layout... " finds
                    // "Open Layout...".
                    Assert.Equal("Ouvrir la disposition...", TranslationTable.Translate(" open layout... "));
                    Assert.Equal("Écran verrouillé", TranslationTable.Translate("Lock, Screen"));
                    // A row without a translation leaves the text as it is.
                    Assert.Equal("Save", TranslationTable.Translate("Save"));

                    support.ExportTranslationTable(csv);
                    string[] lines = File.ReadAllLines(csv, Encoding.UTF8);
                    Assert.Contains("exit,Quitter", lines);
                    // The export lowercases the source text and quotes it again where it holds a
                    // comma.
                    Assert.Contains("\"lock, screen\",Écran verrouillé", lines);

                    // A table in a language beyond Latin-1, as the export writes it, reads back.
                    File.WriteAllText(csv, "Exit,Выход\r\n", Encoding.UTF8);
                    support.ImportTranslationTable(csv);
                    Assert.Equal("Выход", TranslationTable.Translate("Exit"));
                }
            }
            finally
            {
                // TranslationTable outlives the MultiLanguageSupport instance, so it is cleared
                // here even when an assertion fails.
                TranslationTable.Clear();
                File.Delete(csv);
            }
        }
    }
}
