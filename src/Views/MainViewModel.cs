/*
 * Root view model that creates one ProductViewModel with the argument 2 at construction and
 * exposes it read-only to bindings.
 */
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;

namespace Downloader.Ui;

public sealed class MainViewModel
{
    private ProductViewModel? _viewModel;

    public MainViewModel()
    {
        ViewModel = new ProductViewModel(2);
    }

    public ProductViewModel? ViewModel
    {
        get => _viewModel;
        private set => _viewModel = value;
    }
}
