/*
 * Win popup; ResultView supplies all its behaviour and the interface only names it.
 */
namespace Brarorix.Concept.Menu.Result
{
    public class WinView : ResultView, IWinView
    {
    }
}
