using System;
using System.IO;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using System.Diagnostics;
using System.Windows.Threading;
using System.Globalization;
using XUtils.Xml;

/// <summary>
/// GUI pro Navigaci
/// </summary>
namespace InNav
{
    /// <summary>
    /// Interakce pro MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        static bool debugg = false;

        public Languages.LangManager langMang { get; }
        // BEFORE event is called desired span of button push
        private DispatcherTimer buttonTimer = new DispatcherTimer();
        // IT Just says which language are we using
        private CultureInfo ci = new CultureInfo("cs");

        static bool newBuilding = false;

        /// <summary>
        /// Construstor of Navi MainWindow();
        /// </summary>
        public MainWindow()
        {
            langMang = new Languages.LangManager("en");
            InitializeComponent();
            // Hold time for side panel buttons: MouseUp fires the button handler only if it comes
            // after this 200 ms tick.
            buttonTimer.Interval = new TimeSpan(0, 0, 0, 0, 200);
        }
        

        private WpfApplication1.SetUp setUp;
        public WpfApplication1.Map.Path.Path path;
        public WpfApplication1.Map._3D._3DMap Map3D;
        public WpfApplication1.Map.Building building;

        /// <summary>
        /// Watcher which is watching for loaded NFC file
        /// </summary>
        private FileSystemWatcher watcher = new FileSystemWatcher();

        /// <summary>
        /// Colunm visible (star) which is using for change column belongs the movement button
        /// </summary>
        public static GridLength ColumnVisible = new GridLength(1, GridUnitType.Star);

        /// <summary>
        /// Colunm invisble (zero) which is using for change column belongs the movement button
        /// </summary>
        public static GridLength ColumnUnvisible = new GridLength(0, GridUnitType.Star);


        /// <summary>
        /// Window was uploaded
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            //Create watcher for watching NFC file
            watcher = new FileSystemWatcher();
            watcher.Path = AppDomain.CurrentDomain.BaseDirectory;
            watcher.Filter = "*.nfcf";
            watcher.NotifyFilter = NotifyFilters.LastWrite;
            watcher.Changed += new FileSystemEventHandler(FileOnChanged);
            watcher.EnableRaisingEvents = true;

            // Subscribed once here; subscribing again on a later Loaded would run TickHeandler
            // twice per hold.
            buttonTimer.Tick += new EventHandler(TickHeandler);

            //Grid return to home, where is only one menu in the middle
            MainGrid_home();

            //Chcek if you need new building - old test
            if (newBuilding)
            {
                WpfApplication1.Map.Building tmp = new WpfApplication1.Map.Building();
                tmp.CreateDejvicka();
                tmp.ToXml(Path.Combine("Building", "Dejvice"), "Dejvice");
            }

            Stopwatch timer = new Stopwatch();

            //start watching
            timer.Start();
            // The building is read from Building\Dejvice\Dejvice.xml under the working directory,
            // then FromXml loads its remaining data from that folder; Map3D and path both need it
            // loaded first.
            building = XmlSerialization.XmlFileToClass<WpfApplication1.Map.Building>(Path.Combine("Building", "Dejvice"), "Dejvice.xml");
            building.FromXml(Path.Combine("Building", "Dejvice"));
            timer.Stop();
            TimeSpan loadTimeMap = timer.Elapsed;

            timer.Restart();
            // Map3D must exist before plocha3D_SizeChanged and before Window_KeyDown, which calls
            // it without a null check.
            Map3D = new WpfApplication1.Map._3D._3DMap(plocha3D, building, Selected_Hendler, Border3D);
            timer.Stop();

            //Change format of 3D area
            plocha3D_SizeChanged(null, null);

            if (debugg)
            {
                MessageBox.Show("Nacteni mapy trvalo: " + string.Format("{0:0000}", loadTimeMap.TotalMilliseconds) + " ms \n" +
                    "Nacteni 3D trvalo: " + string.Format("{0:0000}", timer.Elapsed.TotalMilliseconds) + " ms"
                    , "TEST", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }

            //Setting of SetUp panel and its events
            setUp = new WpfApplication1.SetUp(langMang, ChangLang, this);
            setUp.MouseDown += MouseDownHandler;
            setUp.MouseUp += MouseUpHandler;

            //SetUP side panel element 2nd grid
            setSidePanel(setUp.getSidePanelElements());

            // Runs after the side panel is filled, but textRefresh only walks MainGrid, so
            // TextBlocks outside it keep their text.
            ChangLang();
            
            path = new WpfApplication1.Map.Path.Path(building);
        }

        /// <summary>
        /// Previnting for wrong loading NFC file
        /// </summary>
        /// <param name="source">file watcher</param>
        /// <param name="e">e</param>
        private static void FileOnChanged(object source, FileSystemEventArgs e)
        {
            // The watcher raises Changed on a worker thread, so this box is shown off the UI
            // thread; LastWrite can fire more than once for one save.
            MessageBox.Show("Nfc soubor zmenen!!!", "NFC", MessageBoxButton.OK, MessageBoxImage.Asterisk);
        }

        /// <summary>
        /// Details see at GRaphics3DMap
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TickHeandler(object sender, EventArgs e)
        {
            DispatcherTimer timer = sender as DispatcherTimer;
            // The timer is one-shot: stopping it here means a held button turns black once and is
            // marked pushed until MouseUp clears it.
            timer.Stop();
            Border sendet = timer.Tag as Border;
            WpfApplication1.MyTag tag = sendet.Tag as WpfApplication1.MyTag;
            tag.Pushed = true;
            ((sendet.Child as Viewbox).Child as TextBlock).Foreground = Brushes.White;
            sendet.Background = Brushes.Black;
        }

        /// <summary>
        /// Hides the first two columns and shows the third one
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void Border_MouseDown(object sender, EventArgs e)
        {
            // Collapses the map and side panel columns to 0* and gives all space to the third
            // column of MainGrid.
            MainGrid.ColumnDefinitions[1].Width = ColumnUnvisible;
            MainGrid.ColumnDefinitions[0].Width = ColumnUnvisible;
            MainGrid.ColumnDefinitions[2].Width = ColumnVisible;
        }
       
        /// <summary>
        /// Details see at GRaphics3DMap *in Grapshics3D do the same think
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MouseDownHandler(object sender, MouseButtonEventArgs e)
        {
            // Pressing another border while the timer runs retargets it without restarting, so the
            // hold time is counted from the first press.
            buttonTimer.Tag = sender;
            if (!buttonTimer.IsEnabled)
                buttonTimer.Start();
        }
        /// <summary>
        /// Details see at GRaphics3DMap
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MouseUpHandler(object sender, MouseButtonEventArgs e)
        {
            buttonTimer.Stop();
            Border sendBorder= sender as Border;
            WpfApplication1.MyTag tag = sendBorder.Tag as WpfApplication1.MyTag;
            ((sendBorder.Child as Viewbox).Child as TextBlock).Foreground = Brushes.Black;
            sendBorder.Background = tag.OriginalColor;
            
            // The handler runs only when this same border was pressed and held past the timer
            // interval; a short tap, or a release on another border, only restores its colours.
            if (buttonTimer.Tag != null && buttonTimer.Tag.Equals(sender) && tag.Pushed)
            {
                if (tag.Hendler != null)
                {
                    // The tag is cleared before the handler runs, so a handler that rebuilds the
                    // side panel cannot have the old border matched on a later release.
                    buttonTimer.Tag = null;
                    tag.Hendler(sender, e);
                }
            }
            tag.Pushed = false;
        }

        /// <summary>
        /// Return to Home grid
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void Home_MouseDown(object sender, MouseButtonEventArgs e)
        {
           
            MainGrid_home();
        }

        /// <summary>
        /// SHut down of interface
        /// </summary>
        /// <param name="sender">senders</param>
        /// <param name="e">e</param>
        private void ShutDown_Hendler(object sender, MouseButtonEventArgs e){
            Application.Current.Shutdown();
        }

        /// <summary>
        /// Refresh text after language chanching
        /// </summary>
        /// <returns>if language  was updated</returns>
        public bool textRefresh()
        {
            bool result = false;
            foreach (TextBlock tmp in Languages.LangManager.FindVisualChildren<TextBlock>(MainGrid))
            {
                string find = langMang.getString(tmp.Name);
                tmp.Text = find;
                // The first character is tested before the name check, so an empty string from
                // getString throws here; a '[' prefix marks a text the language file lacks, and
                // unnamed TextBlocks are not counted.
                if (find[0] == '[' && tmp.Name.Length != 0)
                    result = true;
            }
            return result;
        }
        
        /// <summary>
        /// Event which is pushed wheen given button was pushed
        /// </summary>
        void ChangLang()
        {
            if (textRefresh())
                MessageBox.Show("Language file is not complete.", "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
            
        }

        /// <summary>
        /// On header press back button
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void Back_MouseDown(object sender, EventArgs e)
        {
            MainGrid_home();
            setSidePanel(setUp.getSidePanelElements());
            Map3D.returnColors();
            Map3D.RemovePath();
            textRefresh();
        }

        /// <summary>
        /// Left part of scree back to home
        /// </summary>
        public void MainGrid_home()
        {
            // Shows the POI column and collapses the 3D border column to zero width; MainGrid's
            // columns go back to 3*, * and 0*, as POI's Border_MouseDown changed them.
            FirstGrid.ColumnDefinitions[1].Width = ColumnVisible;
            FirstGrid.ColumnDefinitions[0].Width = ColumnUnvisible;
            MainGrid.ColumnDefinitions[0].Width = new GridLength(3, GridUnitType.Star);
            MainGrid.ColumnDefinitions[1].Width = ColumnVisible;
            MainGrid.ColumnDefinitions[2].Width = ColumnUnvisible;
        }
        
        /// <summary>
        /// Create file.XML for compile file defined by Path
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void XML_MouseDown(object sender, MouseButtonEventArgs e)
        {


            Languages.Lang EN = new Languages.Lang();
            EN.name = "en";
            Languages.Message Back = new Languages.Message();
            Languages.Message OpositLang = new Languages.Message();
            Languages.Message POI = new Languages.Message();
            // The same three Message objects are added to both languages and then rewritten for
            // Czech, so the English file must be written before the texts change.
            EN.Messages.Add(Back);
            EN.Messages.Add(OpositLang);
            EN.Messages.Add(POI);
            Back.Tag = "Back"; Back.Text = "Back";
            OpositLang.Tag = "OpositLang"; OpositLang.Text = "CZ";
            POI.Tag = "POI"; POI.Text = "Points of interest";
            // The message tags match the TextBlock names that textRefresh looks up.
            XmlSerialization.ClassToXmlFile<Languages.Lang>("Langs\\", EN.name + ".xml", EN, XmlSerialization.EnumParams.None);

            Languages.Lang CS = new Languages.Lang();
            CS.name = "cs";
            CS.Messages.Add(Back);
            CS.Messages.Add(OpositLang);
            CS.Messages.Add(POI);
            Back.Tag = "Back"; Back.Text = "Zpět";
            OpositLang.Tag = "OpositLang"; OpositLang.Text = "EN";
            POI.Tag = "POI"; POI.Text = "Body zájmu";
            XmlSerialization.ClassToXmlFile<Languages.Lang>("Langs\\", CS.name + ".xml", CS, XmlSerialization.EnumParams.None);
        }


        /// <summary>
        /// Function which is updating the way how forms are displayed in upper grid
        /// </summary>
        /// <param name="elements">Bording form list</param>
        public void setSidePanel(List<Border> elements)
        {
            //In pixels
            GridLength length = new GridLength(90, GridUnitType.Pixel);
            // Each element takes a 90 px row between 30 px spacer rows, so n elements give 2n+1
            // rows and 120n+30 px; for 3 elements that is 390 px.
            GridLength smallLength = new GridLength(30, GridUnitType.Pixel);

            RowDefinitionCollection rows = SecondGrid.RowDefinitions;
            SecondGrid.ColumnDefinitions.Clear();
            rows.Clear();
            // Rows, columns and children are all cleared, so calling this again with a new list
            // replaces the old panel.
            SecondGrid.Children.Clear();

            foreach (Border element in elements)
            {
                rows.Add(new RowDefinition() { Height = smallLength }); //Zaokrouhleni hrany elementu
                rows.Add(new RowDefinition() { Height = length }); // Radek pro elementy
                // No Grid.Row is set here, so each border carries its row from setUp or else stays
                // in row 0.
                SecondGrid.Children.Add(element); //Pridani elementu do gridu
            }
            rows.Add(new RowDefinition() { Height = smallLength }); //Zaokrouhleni hrany elementu
            SecondGrid.ShowGridLines = false;  //Ladici radek
            scrollViewer.CanContentScroll = true;  //nastaveni scroll viewru, aby bylo mozne z nej cist informace o scrollovani
        }
        
        /// <summary>
        /// Element for moving grid elements up in second column
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Up_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Scrolls by 90, the height of one element row; ScrollViewer clamps the offset to zero
            // and to ScrollableHeight.
            scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset - 90);
        }

        /// <summary>
        /// Element for moving grid elements down in second column
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">MouseButtonEventArgs</param>
        private void Down_MouseDown(object sender, MouseButtonEventArgs e)
        {
            scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset + 90);
        }

        /// <summary>
        /// Scrolll Changed which is changing up and down navigation hints
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e">ScollChangeEventArgs</param>
        private void OnScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            ScrollViewer changed = sender as ScrollViewer;
            //Change is depen d of the content size and actual offsets
            if (changed.VerticalOffset == 0)
            {
                ArrowUp.Stroke = Brushes.Gray;
                ArrowUp.Fill = Brushes.Gray;
            }
            else
            {
                ArrowUp.Stroke = Brushes.Black;
                ArrowUp.Fill = Brushes.Black;
            }

            // When content fits, ScrollableHeight is 0 and both arrows turn gray.
            if (changed.VerticalOffset == changed.ScrollableHeight)
            {
                ArrowDown.Stroke = Brushes.Gray;
                ArrowDown.Fill = Brushes.Gray;
            }
            else
            {
                ArrowDown.Stroke = Brushes.Black;
                ArrowDown.Fill = Brushes.Black;
            }
        }

        /// <summary>
        /// Methood which is call when wehen key was pushed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e">KeyEventArgs</param>
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            Map3D.Window_KeyDown(sender, e);
        }

        /// <summary>
        ///  Function is called when Object on GraphmMap was pushed
        /// </summary>
        /// <param name="sender">Object in model</param>
        /// <param name="e">null</param>
        private void Selected_Hendler(object sender, MouseButtonEventArgs e)
        {
            WpfApplication1.InformatinWindow info = new WpfApplication1.InformatinWindow(sender as WpfApplication1.Map.Objects.MapObject, this);
            info.ShowDialog();
        }

        private void plocha3D_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (plocha3D != null && Map3D != null)
            {
                // Sizes are truncated to whole pixels; mouse rotation in the camera divides by
                // them.
                Map3D.camera.ScreenWidth = (int)plocha3D.ActualWidth;
                Map3D.camera.ScreenHeight = (int)plocha3D.ActualHeight;
            }
        }
    }
}
