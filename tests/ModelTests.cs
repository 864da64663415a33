/*
 * Tests that DownloadMapXMLModel.LoadXML keeps only the entries of the requested game that sit
 * directly under the root, and returns an empty list for XML that does not parse.
 */
using Client.PC.MainApp.Models;
using Xunit;

namespace Tests
{
    public class ModelTests
    {
        /// <summary>
        /// The {0} slot fills the size element, so each entry is told apart by its size.
        /// </summary>
        private const string Entry = "<mapname>ze_a</mapname><mapchiname>甲</mapchiname><filename>ze_a.bsp</filename><url>u</url><size>{0}</size>";

        [Fact]
        public void LoadXmlTakesOnlyTheRootChildrenOfTheGame()
        {
            // Entry 4 sits in a "csgo" element nested under "x", so it is left out. Both
            // root-level "csgo" sections are read in order, giving "1" then "3".
            string xml = "<maps><csgo>" + string.Format(Entry, "1") + "</csgo><css>" + string.Format(Entry, "2") + "</css><csgo>"
                + string.Format(Entry, "3") + "</csgo><x><csgo>" + string.Format(Entry, "4") + "</csgo></x></maps>";
            var list = DownloadMapXMLModel.LoadXML(xml, "csgo");
            Assert.Equal(new[] { "1", "3" }, list.ConvertAll(x => x.size));
            Assert.Equal("甲", list[0].mapchiname);
        }

        [Fact]
        public void MalformedXmlGivesAnEmptyList()
        {
            Assert.Empty(DownloadMapXMLModel.LoadXML("<maps><csgo>", "csgo"));
        }
    }
}
