/*
 * Three database categories, valued 0 to 2 in declared order.
 */
namespace Jalvefen.Windows.RALMETEC4.SqlExpressConfigurator.Enums
{
    enum DbType
    {
        PRIMARY, GRAPHIC, ADDON
    }
}
