/*
 * Shows a partly transparent window that describes one map object. On load it fills a stack panel
 * with the object's text lines in the current language, falling back to English, or shows only the
 * object's name as a large heading when there are no lines. The navigate button asks the main
 * window for a path to the object's entrance and has the 3D map colour it. The OK button closes
 * the window with a true dialog result.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using WpfApplication1.Map.Objects;

namespace WpfApplication1
{
    /// <summary>
    /// Logique d'interaction pour InformatinWindow.xaml
    /// </summary>
    public partial class InformatinWindow : Window
    {
        MapObject mapObject;
        InNav.MainWindow mainWindow;
        public InformatinWindow(MapObject mapObject, InNav.MainWindow mainWindow)
        {
            InitializeComponent();
            this.mapObject = mapObject;
            this.mainWindow = mainWindow;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Alpha 200 of 255 leaves the white background slightly see-through.
            this.Background = new SolidColorBrush(new Color
            {
                R = 255,
                B = 255,
                G = 255,
                A = 200
            });
            stackPanel.Margin = new Thickness(10, 40, 10, 40);

            FillStackPanel();
            // The button label is looked up in the language manager, with the control's own Name
            // as the key.
            Navigate.Text = mainWindow.langMang.getString(Navigate.Name);
        }


        private void OkButtonClic(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void NavigateButton_Click(object sender, RoutedEventArgs e)
        {
            // Requires mapObject to be a Room; for any other type the as-cast gives null and
            // reading Entrance throws NullReferenceException.
            mainWindow.Map3D.ColoredPath(
                mainWindow.path.getPath((this.mapObject as Room).Entrance));
        }

        void FillStackPanel()
        {

            List<Line> lines = null;
            try
            {
                // If no entry matches the current language, Find returns null and reading Lines
                // throws. The catch then retries with English, and lines stays null when English
                // is missing too.
                lines = mapObject.LangLines.Find(item => item.Language == mainWindow.langMang.GetCurrentLocalisation()).Lines;

            }
            catch
            {
                if(mapObject.LangLines.Find(item => item.Language == "en") != null)
                    lines = mapObject.LangLines.Find(item => item.Language == "en").Lines;
            }




            // Without lines, only the object's name is shown, as a large bold heading.
            if (lines == null || lines.Count == 0)
            {
                TextBlock tb = new TextBlock()
                {
                    Text = mapObject.Name,
                    TextAlignment = TextAlignment.Center,
                    FontSize = 40,
                    FontWeight = FontWeights.Bold,
                };

                stackPanel.Children.Add(tb);
                return;
            }



            double maxWidth = 0;
            foreach (Line line in lines)
            {
                TextBlock tb = new TextBlock()
                {
                    Text = line.Text,
                    TextAlignment = TextAlignment.Center,
                    FontSize = line.Size,
                    FontWeight = FontWeights.Bold,
                    Foreground = new SolidColorBrush(line.TextColor),
                    TextWrapping = TextWrapping.Wrap,
                };
                stackPanel.Children.Add(tb);

                if (maxWidth < tb.Width)
                    maxWidth = tb.Width;
            }
        }
    }
}
