using System;
using System.IO;
using System.Windows.Forms;
using QUAVADOR.DotNetUtils;
using QUAVADOR.DotNetUtils.Others;
using Xunit;

namespace QUAVADOR.Tests
{
    public class MessagesTests
    {
        [Fact]
        public void Write_LogsExceptionToLogFile()
        {
            string mark = "i3-" + Guid.NewGuid().ToString("N");
            MessageShowBase.Write(new InvalidOperationException(mark));
            string log = File.ReadAllText(SystemLogger.Default.LogFileName);
            Assert.Contains("InvalidOperationException: " + mark, log);
        }

        [Fact]
        public void Infomation_ShowsBoxAndReturnsWhenClosed()
        {
            DialogResult result = DialogResult.None;
            string caption = Dialogs.AnswerNext(DialogResult.OK, () => result = MessageShowBase.Infomation("hello"));
            Assert.NotNull(caption);
            Assert.Equal(DialogResult.OK, result);
        }

        [Theory]
        [InlineData(DialogResult.Yes, true)]
        [InlineData(DialogResult.No, false)]
        public void Question_TrueOnlyForYes(DialogResult answer, bool expected)
        {
            bool result = !expected;
            string caption = Dialogs.AnswerNext(answer, () => result = MessageShowBase.Question("go on?"));
            Assert.NotNull(caption);
            Assert.Equal(expected, result);
        }
    }
}
