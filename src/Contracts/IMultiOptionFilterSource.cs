/*
 * Pairs an untyped item sequence with a command, for views that bind to both.
 */
using System.Collections;
using System.Windows.Input;

namespace MultOptionDataFilter.Contracts
{
    public interface IMultiOptionFilterSource
    {
        IEnumerable Source { get; }
        ICommand MultiOptionFilterChangedCommand { get; }
    }
}
