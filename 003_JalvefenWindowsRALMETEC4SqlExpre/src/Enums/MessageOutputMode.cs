/*
 * Two message output modes, Debug valued 0 and UserFeedback 1.
 */
namespace Jalvefen.Windows.RALMETEC4.SqlExpressConfigurator.Enums
{
    enum MessageOutputMode
    {
        Debug, UserFeedback
    }
}
