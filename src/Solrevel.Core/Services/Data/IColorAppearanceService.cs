/*
 * Supplies the app's named palette as MvvmCross colors, which shared code can use without
 * depending on a platform color type.
 */
using MvvmCross.Platform.UI;

namespace Solrevel.Core
{
    public interface IColorAppearanceService
    {
        MvxColor DarkBlueColor { get; }
        MvxColor GrayColor { get; }
        MvxColor BlackColor { get; }
        MvxColor MediumBlueColor { get; }
        MvxColor WhiteColor { get; }
        MvxColor LightGrayColor { get; }
        MvxColor RedColor { get; }
        MvxColor LightRedColor { get; }
    }
}
