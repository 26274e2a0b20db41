// Stand-in for the Microsoft.Office.Interop.Excel assembly, which no package registry here
// serves: only the members that ExcelWorkbookExtensions.ReadRow uses, so that it compiles.
// Nothing in this project creates these types; with Excel they come from its COM interop.
namespace Microsoft.Office.Interop.Excel
{
    interface Worksheet
    {
        Range Range { get; }
    }

    interface Range
    {
        Range this[object cell1, object cell2] { get; }

        object Value2 { get; }
    }
}
