using System.Windows.Forms;
using QUAVADOR.DotNetUtils.Others;
using Xunit;

namespace QUAVADOR.Tests
{
    public class MessagesTests
    {
        [Fact]
        public void Question_TrueOnlyForYes()
        {
            bool result = false;
            string caption = Dialogs.AnswerNext(DialogResult.Yes, () => result = MessageShowBase.Question("go on?"));
            Assert.NotNull(caption);
            Assert.True(result);
        }
    }
}
