/*
 * DVD is value 0, so an unassigned RunLocation field reads DVD.
 */
namespace Jalvefen.Windows.RALMETEC4.SqlExpressConfigurator.Enums
{
    enum RunLocation
    {
        DVD, BinFolder
    }
}
