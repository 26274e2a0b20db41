/*
 * Tests ExcelTableRow reading cells by column header: columns come from a header row's text, cells
 * are read through those columns, and errors name the cell in spreadsheet notation. The shared
 * header row gives Name, Mass and Valid the indexes 0, 1 and 2.
 */
using System;
using ExcelTableReader;
using Xunit;

namespace ScaffoldMsmsImportExport.Tests
{
    public class ExcelTableRowTests
    {
        private static readonly ExcelTableColumns Columns =
            new ExcelTableRow(new object[] { "Name", "Mass", "Valid" }, 1).ReadColumnHeaders();

        [Fact]
        public void CellsAreReadByColumnHeader()
        {
            var row = new ExcelTableRow(new object[] { "GAK", 274.2, true }, 2);

            Assert.Equal("GAK", row.ReadRequiredString(Columns.RequiredColumn("Name")));
            Assert.Equal(274.2, row.ReadRequiredDouble(Columns.RequiredColumn("Mass")));
            Assert.True(row.ReadRequiredBoolean(Columns.RequiredColumn("Valid")));
            // Index 2 in row 2 is the third column, so the address is C2.
            Assert.Equal("C2", row.CellNumber(Columns.RequiredColumn("Valid")));
            Assert.False(row.IsEmpty());
            Assert.True(new ExcelTableRow(new object[2], 3).IsEmpty());
        }

        [Fact]
        public void NamedHeadersFindOnlyTheirColumns()
        {
            // Given names, only those headers are kept, so Name is unknown although it is in the
            // row.
            var columns = new ExcelTableRow(new object[] { "Name", "Mass", "Valid" }, 1).ReadColumnHeaders(new[] { "Mass" });

            Assert.Equal(1, columns.RequiredColumn("Mass").Index);
            var e = Assert.Throws<InvalidOperationException>(() => columns.RequiredColumn("Name"));
            Assert.Contains("Name", e.Message);
        }

        [Fact]
        public void DefaultsStandForAnAbsentColumnOrAnEmptyCell()
        {
            var row = new ExcelTableRow(new object[] { null, 274.2, null }, 2);

            // A null column gives the default without touching the cells; a null cell gives the
            // default too.
            Assert.Equal(1.5, row.ReadDouble(null, 1.5));
            Assert.Equal("none", row.ReadString(Columns.RequiredColumn("Name"), "none"));
            Assert.Equal(274.2, row.ReadDouble(Columns.RequiredColumn("Mass"), 1.5));
            Assert.Null(row.ReadString(Columns.RequiredColumn("Name")));
        }

        [Fact]
        public void MissingAndWronglyTypedCellsAreNamed()
        {
            var row = new ExcelTableRow(new object[] { string.Empty, null, "yes" }, 3);

            // A null cell and an empty string both count as missing for a required read.
            Assert.Contains("B3", Assert.Throws<InvalidOperationException>(() => row.ReadRequiredDouble(Columns.RequiredColumn("Mass"))).Message);
            Assert.Contains("A3", Assert.Throws<InvalidOperationException>(() => row.ReadRequiredString(Columns.RequiredColumn("Name"))).Message);
            // A cell of the wrong type throws a separate exception, which derives from Exception
            // rather than InvalidOperationException, and its message names cell, value and wanted
            // type.
            var wrongType = Assert.Throws<ExcelTableIncorrectValueTypeException>(() => row.ReadRequiredBoolean(Columns.RequiredColumn("Valid")));
            Assert.Contains("C3", wrongType.Message);
            Assert.Contains("yes", wrongType.Message);
            Assert.Contains("Boolean", wrongType.Message);
            // Index 26 runs past Z, so the letters roll over to AA.
            Assert.Equal("AA7", new ExcelTableRow(new object[0], 7).CellNumber(new ExcelTableColumn(26)));
        }
    }
}
