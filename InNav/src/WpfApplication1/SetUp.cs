using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using WpfApplication1.Map.Objects;

namespace WpfApplication1
{
    /// <summary>
    /// Makes the side panel's buttons: the language button, one button per room type and one per
    /// room of a type. A button's MouseDown and MouseUp are raised here with the button as sender,
    /// so that the main window's hold timer decides whether its Hendler runs.
    /// </summary>
    public class SetUp
    {
        private Languages.LangManager langMang;
        private Action changLang;
        private InNav.MainWindow mainWindow;

        public event MouseButtonEventHandler MouseDown;
        public event MouseButtonEventHandler MouseUp;

        public SetUp(Languages.LangManager langMang, Action changLang, InNav.MainWindow mainWindow)
        {
            this.langMang = langMang;
            this.changLang = changLang;
            this.mainWindow = mainWindow;
        }

        /// <summary>
        /// New buttons on each call: the language button, then one per room type of the building.
        /// </summary>
        public List<Border> getSidePanelElements()
        {
            List<Border> elements = new List<Border>();
            elements.Add(CreateButton("OpositLang", null, "OpositLang", Lang_Hendler, elements.Count));
            foreach (string type in mainWindow.building.GetAllRoomsTypes())
            {
                elements.Add(CreateButton(type, type, type, RoomType_Hendler, elements.Count));
            }
            return elements;
        }

        /// <summary>
        /// A button drawn like MainWindow.xaml's, in row 2*i+1 of the side panel. A named TextBlock
        /// shows its language tag's text (textRefresh rewrites it); an unnamed one shows the name.
        /// </summary>
        private Border CreateButton(string name, object owner, string textName, MouseButtonEventHandler hendler, int i)
        {
            TextBlock text = new TextBlock() { Text = textName == null ? name : langMang.getString(textName) };
            if (textName != null)
                text.Name = textName;
            Border border = new Border()
            {
                Margin = new Thickness(10),
                Background = Brushes.LightGray,
                CornerRadius = new CornerRadius(10),
                Child = new Viewbox() { Child = text }
            };
            border.Tag = new MyTag(name, owner, border.Background) { Hendler = hendler };
            Grid.SetRow(border, 2 * i + 1);
            border.MouseDown += (sender, e) => MouseDown?.Invoke(border, e);
            border.MouseUp += (sender, e) => MouseUp?.Invoke(border, e);
            return border;
        }

        /// <summary>
        /// Switches to the other of English and Czech and refreshes every text.
        /// </summary>
        private void Lang_Hendler(object sender, MouseButtonEventArgs e)
        {
            langMang.ChangeLang(langMang.GetCurrentLocalisation() == "en" ? "cs" : "en");
            changLang();
        }

        /// <summary>
        /// Shows the 3D map with the type's rooms highlighted and lists those rooms.
        /// </summary>
        private void RoomType_Hendler(object sender, MouseButtonEventArgs e)
        {
            List<Room> rooms = mainWindow.building.GetAllRoomsOf(((sender as Border).Tag as MyTag).Owner as string);
            mainWindow.FirstGrid.ColumnDefinitions[0].Width = InNav.MainWindow.ColumnVisible;
            mainWindow.FirstGrid.ColumnDefinitions[1].Width = InNav.MainWindow.ColumnUnvisible;
            mainWindow.Map3D.HighlitObject(rooms);

            List<Border> elements = new List<Border>();
            foreach (Room room in rooms)
            {
                elements.Add(CreateButton(room.Name, room, null, Room_Hendler, elements.Count));
            }
            mainWindow.setSidePanel(elements);
        }

        /// <summary>
        /// Selects the room as a click on it in the map does, which opens its description.
        /// </summary>
        private void Room_Hendler(object sender, MouseButtonEventArgs e)
        {
            mainWindow.Map3D.Ui3D_MouseUp(((sender as Border).Tag as MyTag).Owner, e);
        }
    }
}
