/*
 * Result codes for the configurator: EVERYTHING_OK is zero and each failure kind has its own
 * negative value; no member is assigned -8.
 */
namespace Jalvefen.Windows.RALMETEC4.SqlExpressConfigurator.Enums
{
    enum InstallerReturnValues
    {
        EVERYTHING_OK = 0,
        OLD_PLATFORM = -1,
        INSTALLATION_ERROR = -2,
        OS_NOT_SUPPORTED = -3,
        ERROR_MOVING_DBS = -4,
        ERROR_ATTACHING_DBS = -5,
        ERROR_DETACHING_DBS = -6,
        UNINSTALLATION_ERROR = -7,
        SQL_LOCALDB_INSTALLER_NOT_FOUND = -9,
        MACHINENAME_EQUALSTO_USERNAME = -10,
        ERROR_EXTRACTING_DBS = -11,
        UNHANDLED_EXCEPTION = -12,
    }
}
