/*
 * Declares no members; all its behaviour comes from the base view model.
 */
using QuasaDex.MvvmCross.Core;

namespace Solrevel.Core
{
	public class BackgroundViewModel : NMViewModel
	{
	}
}
