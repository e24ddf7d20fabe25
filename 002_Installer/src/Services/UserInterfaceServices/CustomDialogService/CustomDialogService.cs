using System;
using System.Collections.Generic;
using System.Windows;

namespace Installer.Services.UserInterfaceServices.CustomDialogService
{
    public class CustomDialogService : ICustomDialogService
    {
        private readonly IDictionary<Type, Type> _viewTypes = new Dictionary<Type, Type>();
        private Window _owner;

        /// <summary>
        /// Registering the same pair again is allowed; the later view type wins.
        /// </summary>
        public void Register<TViewModel, TView>()
            where TViewModel : ICustomDialogClose
            where TView : ICustomDialog
        {
            _viewTypes[typeof(TViewModel)] = typeof(TView);
        }

        public void SetOwner(Window owner) => _owner = owner;

        /// <summary>
        /// The view closes itself with the result the view model asks for. A closed owner is
        /// left out, because WPF refuses one.
        /// </summary>
        public bool? ShowDialog<TViewModel>(TViewModel viewModel)
            where TViewModel : ICustomDialogClose
        {
            var view = (ICustomDialog)Activator.CreateInstance(_viewTypes[typeof(TViewModel)]);
            view.DataContext = viewModel;

            if (_owner is { IsLoaded: true })
            {
                view.Owner = _owner;
            }

            void OnCloseRequested(object sender, CustomDialogClosedEventArgs e)
            {
                viewModel.CloseRequested -= OnCloseRequested;
                view.DialogResult = e.IsDataSucceeded;
            }

            viewModel.CloseRequested += OnCloseRequested;

            return view.ShowDialog();
        }
    }
}
