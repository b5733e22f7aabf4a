/*
 * Declares PageParser with a parameterless constructor and an AddRecords method, both with empty
 * bodies.
 */
using TurboVUi;
using SelvoRix;
using System.Windows.Forms;

namespace DatabaseViewer
{
    public class PageParser
    {
        public PageParser()
        {
        }

        public void AddRecords()
        {
        }
    }
}
