/*
 * Checks natural name ordering, where runs of digits compare by numeric value, through
 * NumericComparer used by Array.Sort and through the static StringLogicalComparer.Compare.
 */
using System;

using DRANELIX.Aplic.PDFTools;
using Xunit;

namespace DRANELIX.ControlP.AutosDigitais.Utils.Tests
{
    /// <summary>
    /// Ordem natural de nomes do PDFTools
    /// </summary>
    public class PDFToolsTests
    {
        [Fact]
        public void NumericComparer_OrdenaNomesNaturalmente()
        {
            string[] nomes = { "doc10.pdf", "doc2.pdf", "DOC1.pdf" };

            Array.Sort(nomes, new NumericComparer());

            // By value, 1 < 2 < 10, so the result is not the plain character order, which would
            // put "doc10" before "doc2".
            Assert.Equal(new[] { "DOC1.pdf", "doc2.pdf", "doc10.pdf" }, nomes);
        }

        [Fact]
        public void Compare_SegueAsRegrasDaOrdem()
        {
            // Equal values with more leading zeros sort first.
            Assert.True(StringLogicalComparer.Compare("007", "7") < 0);
            // An underscore sorts before letters.
            Assert.True(StringLogicalComparer.Compare("_z", "a") < 0);
            // Null sorts before the empty string, and the empty string sorts before any text.
            Assert.True(StringLogicalComparer.Compare(null, string.Empty) < 0);
            Assert.True(StringLogicalComparer.Compare(string.Empty, "a") < 0);
            // When one argument is not a string, -1 is returned whichever side it is on.
            Assert.Equal(-1, new NumericComparer().Compare(1, "a"));
            Assert.Equal(-1, new NumericComparer().Compare("a", 1));
        }
    }
}
