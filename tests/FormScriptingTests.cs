using System.Windows.Forms;
using Tekla.Technology.Akit.Internal;
using Xunit;

namespace Tekla.Technology.Akit.Tests
{
    public class FormScriptingTests
    {
        [Fact]
        public void WithoutTheAddOnTheFallbacksServeFormsAndCommands()
        {
            // Under Mono a form made before the host's UI thread has its context stops that
            // context's posts, so the host starts first, as a real host does.
            Assert.NotNull(AkitThread.Thread);
            using (var form = new Form { Name = "PartDialog" })
            {
                var akitForm = AkitFormFactory.CreateInstance("Parts", form);

                Assert.Equal("Parts", akitForm.GroupName);
                Assert.Equal("PartDialog", akitForm.FormName);
                Assert.Equal(form.Handle, akitForm.FormHandle);

                var manager = FormScriptSupport.Host.FormManager;
                manager.RegisterAkitForm(akitForm);
                Assert.Null(manager.Invoke("Parts", "PartDialog", "OK", null));
            }
        }
    }
}
