using Sony.Vegas;
using Xunit;

namespace Excalibur.Tests
{
    public class SmokeTests
    {
        [Fact]
        public void DeleteMarkersScriptRemovesMarkersAfterTheCursor()
        {
            Vegas vegas = Harness.Open("<Project Cursor='3000'><Marker Position='1000' Label='a'/><Marker Position='5000' Label='b'/></Project>");
            Harness.Run(vegas, "Ind/Timeline/DeleteMarkers.js");
            Assert.Single(vegas.Project.Markers);
            Assert.Equal("a", ((Marker)vegas.Project.Markers[0]).Label);
        }
    }
}
