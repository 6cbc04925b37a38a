using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Xunit;

namespace TelnoNia.Tests
{
    public class ProjectFileTests
    {
        [Fact]
        public void ProjectSettingsRoundTripThroughTheKeyedWrapper()
        {
            ProjectSettings settings = new ProjectSettings();
            settings.ProjectName_ = "demo";
            settings.Files_.Add("main.c");
            settings.Libraries_.Add("m");
            settings.Breakpoints_.Add(new BreakpointInfo { FileName_ = "main.c", LineNumber_ = 5 });
            settings.CommandLineParams_ = "-v input.txt";

            MemoryStream stream = new MemoryStream();
            new BinaryFormatter().Serialize(stream, new ProjectSettingsSerializer(settings));
            stream.Position = 0;
            ProjectSettings read = ((ProjectSettingsSerializer)new BinaryFormatter().Deserialize(stream)).ProjectSettings_;

            Assert.Equal("demo", read.ProjectName_);
            Assert.Equal(new List<string> { "main.c" }, read.Files_);
            Assert.Equal(new List<string> { "m" }, read.Libraries_);
            Assert.Equal(5, read.Breakpoints_[0].LineNumber_);
            Assert.Equal("-v input.txt", read.CommandLineParams_);
        }
    }
}
