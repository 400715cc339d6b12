using System.Windows.Forms;
using Xunit;

namespace SingleAgentAutoDialer.Tests
{
    public class StartTests
    {
        [Fact]
        public void TrialCopyExpiresAtStart()
        {
            Dialer.FirstStart();
            Dialer.Configure();
            Form1 form = Dialer.Start();
            try
            {
                Assert.True(Ui.WaitFor(() => Ui.MessageSeen("has expired")));
                Assert.False(Ui.Do(() => Dialer.Get<Button>(form, "bStartDialing").Enabled));
                Assert.False(Ui.Do(() => Dialer.Get<Button>(form, "bImportCallList").Enabled));
            }
            finally
            {
                Dialer.Stop(form);
            }
        }
    }
}
