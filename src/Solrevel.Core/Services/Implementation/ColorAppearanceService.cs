/*
 * Maps the app's named colors to keys of the shared color service.
 */
using MvvmCross.Platform.UI;
using QuasaDex.Resources.Core.Color;

namespace Solrevel.Core
{
    public class ColorAppearanceService : IColorAppearanceService
    {
        private readonly INMColorService _colorService;

        public ColorAppearanceService(INMColorService colorService)
        {
            _colorService = colorService;
        }

        /// <summary>
        /// Each read asks the color service again with a fixed key, so nothing is cached here. A
        /// missing key behaves however the color service handles it.
        /// </summary>
        public MvxColor DarkBlueColor => _colorService.GetColor("dark_blue");
        public MvxColor GrayColor => _colorService.GetColor("gray");
        public MvxColor BlackColor => _colorService.GetColor("black");
        public MvxColor MediumBlueColor => _colorService.GetColor("medium_blue");
        public MvxColor WhiteColor => _colorService.GetColor("white");
        public MvxColor LightGrayColor => _colorService.GetColor("light_gray");
        public MvxColor RedColor => _colorService.GetColor("red");
        public MvxColor LightRedColor => _colorService.GetColor("light_red");
    }
}
