/*
 * Contract for view models that expose an OnNavigatedTo hook, which a navigation caller can invoke
 * on them.
 */
namespace SisInventarios.WPF.ViewModels;

public interface INavigationTarget
{
    void OnNavigatedTo();
}
