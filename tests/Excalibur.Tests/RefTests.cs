/*
 * Opens the Tab Reference window on an empty project and reads its rich text box, checking that it
 * shows the tab summary as rendered, read-only text.
 */
using System.Windows.Forms;
using Xunit;
using RefForm = global::Excalibur.Ref.RefForm;

namespace Excalibur.Tests
{
    public class RefTests
    {
        [Fact]
        public void TabReferenceShowsTabSumReadOnlyInTheWindow()
        {
            string text = null;
            bool readOnly = false;
            Harness.InWindow<RefForm>(Harness.Open("<Project/>"), p => {
                RichTextBox box = Harness.Find<RichTextBox>(p, "txtREF");
                text = box.Text;
                readOnly = box.ReadOnly;
            });
            Assert.StartsWith("Excalibur - Tab Reference", text);
            Assert.Contains("Strobe Light", text);
            // A literal \par in Text would mean the RTF markup was shown as source rather than
            // rendered.
            Assert.DoesNotContain("\\par", text);
            Assert.True(readOnly);
        }
    }
}
