using System;
using System.IO;
using Xunit;

namespace TelnoNia.Tests
{
    public class LogComponentTests
    {
        [Fact]
        public void ExceptionIsWrittenToAppLog()
        {
            try
            {
                throw new InvalidOperationException("the value was lost");
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, "Void Sample()");
                LogComponent.logStack(ex, "");
            }
            Assert.True(LogComponent.checkAndSend(LogComponent.LogPath_));
            string text = File.ReadAllText(LogComponent.LogPath_);
            Assert.Contains("Void Sample(): InvalidOperationException: the value was lost", text);
            Assert.Contains(nameof(ExceptionIsWrittenToAppLog), text);

            LogComponent.deleteLog(LogComponent.LogPath_);
            Assert.False(LogComponent.checkAndSend(LogComponent.LogPath_));
        }
    }
}
