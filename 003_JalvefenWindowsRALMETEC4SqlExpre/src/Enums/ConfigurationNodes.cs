/*
 * Enumerates three configuration node keys: Prefix, ImageFolderName, ResFolderName.
 */
namespace Jalvefen.Windows.RALMETEC4.SqlExpressConfigurator.Enums
{
    enum ConfigurationNodes
    {
        Prefix, ImageFolderName, ResFolderName
    }
}
