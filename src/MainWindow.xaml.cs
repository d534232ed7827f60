using System;
using System.Windows;
using Microsoft.VisualBasic;

namespace PokeSharpDex
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        #region Window Controls

        /// <summary>
        /// Creates an instance of the PKMN! View Model
        /// </summary>
        PokeViewModel pokeViewModel = new PokeViewModel();

        /// <summary>
        /// Setup of the Window and filling Default pokemon data and the links
        /// </summary>
        public MainWindow()
        {
            // The DataContext is set before InitializeComponent, so bindings declared in the XAML
            // resolve against the view model as soon as they are created.
            DataContext = pokeViewModel;
            InitializeComponent();
            pokeViewModel.FillLists();
            pokeViewModel.FillLinks();
        }

        /// <summary>
        /// Click event for the Home Button.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Home_Click(object sender, RoutedEventArgs e)
        {
            // Only Button controls should raise this handler. Any other sender makes pressedButton
            // null.
            var pressedButton = (sender as System.Windows.Controls.Button);
            title.Text = pressedButton.Content.ToString();
            // Each view handler sets all three panels, so exactly one view is visible after any
            // click.
            this.startView.Visibility = Visibility.Visible;
            this.pokeView.Visibility = Visibility.Hidden;
            this.linkView.Visibility = Visibility.Hidden;

        }

        /// <summary>
        /// click event for any of the different pokeviews.
        /// Will be either kanto[gen1, johto[gen2], hoenn[gen3], sinnoh[gen4] unova[gen5], kalos - [coastal[gen6], mountain[gen6] or central[gen6]]
        /// National dex - any of the previoulsy mentioned.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Region_Click(object sender, RoutedEventArgs e)
        {
            var pressedButton = (sender as System.Windows.Controls.Button);
            // The button's label text is passed as the region key. The data must be filled before
            // SetTitle, since the title is read back from the view model.
            pokeViewModel.FillData(pressedButton.Content.ToString());
            title.Text = pokeViewModel.SetTitle();
            this.startView.Visibility = Visibility.Hidden;
            this.pokeView.Visibility = Visibility.Visible;
            this.linkView.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Click event of the links view.
        /// Will show all of the links.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Links_Click(object sender, RoutedEventArgs e)
        {
            var pressedButton = (sender as System.Windows.Controls.Button);
            title.Text = pressedButton.Content.ToString();
            this.startView.Visibility = Visibility.Hidden;
            this.pokeView.Visibility = Visibility.Hidden;
            this.linkView.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Click event for the quit event.
        /// Exits the program.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Quit_Click(object sender, RoutedEventArgs e)
        {
            // Environment.Exit ends the process at once rather than closing the window through the
            // normal shutdown path.
            Environment.Exit(1);
        }
        #endregion

        #region Links View
        /// <summary>
        /// Click event for the Add Link button.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AddLink_Click(object sender, RoutedEventArgs e)
        {
            pokeViewModel.AddLink();
        }

        private void RemoveLink_Click(object sender, RoutedEventArgs e)
        {
            pokeViewModel.RemoveLink();
        }
        #endregion
    }
}
