using System.Collections.Generic;
using WpfApplication1.Map.Objects;

namespace WpfApplication1.Map
{
    /// <summary>
    /// The Dejvice building: two floors of halls, rooms and toilets joined by a stairway.
    /// </summary>
    public static class Dejvice
    {
        /// <summary>
        /// Builds the Dejvice building into b and registers every object in b.BuildingDictionary,
        /// so that ToXml writes it and FromXml reads it back. Entrances are hall cells beside the
        /// rooms.
        /// </summary>
        public static void Create(Building b)
        {
            b.CreatBuilding(14, 8, 2);
            b.PosX = 1;
            b.PosY = 1;
            b.PosZ = 0;
            b.Tags.Add(new NfcTag() { Position = new int[] { 1, 1, 0 }, Wall = "A" });
            b.Tags.Add(new NfcTag() { Position = new int[] { 12, 4, 0 }, Wall = "C" });
            b.Tags.Add(new NfcTag() { Position = new int[] { 6, 4, 1 }, Wall = "A" });

            Add(b, new Hall() { Name = "Lobby", Items = Cells(1, 2, 1, 3, 0) });
            Add(b, new Hall() { Name = "Corridor0", Items = Cells(1, 12, 4, 4, 0) });
            Add(b, new Hall() { Name = "Corridor1", Items = Cells(6, 12, 4, 4, 1) });

            AddRoom(b, new Room() { Name = "72", RoomType = "Office", Items = Cells(3, 6, 1, 3, 0), EntrancePosition = new int[] { 4, 4, 0 } },
                "Room 72", "Office", "Místnost 72", "Kancelář", 0, 100, 0);
            AddRoom(b, new Room() { Name = "75", RoomType = "Lecture", Items = Cells(4, 6, 5, 7, 0), EntrancePosition = new int[] { 5, 4, 0 } },
                "Room 75", "Lecture hall", "Místnost 75", "Posluchárna", 0, 0, 139);
            AddRoom(b, new Room() { Name = "78", RoomType = "Lecture", Items = Cells(10, 12, 5, 7, 0), EntrancePosition = new int[] { 11, 4, 0 } },
                "Room 78", "Lecture hall", "Místnost 78", "Posluchárna", 0, 0, 139);
            AddRoom(b, new Room() { Name = "178", RoomType = "Lab", Items = Cells(8, 10, 5, 7, 1), EntrancePosition = new int[] { 9, 4, 1 } },
                "Room 178", "Laboratory", "Místnost 178", "Laboratoř", 139, 0, 0);
            AddRoom(b, new WC() { Name = "WC0", Items = Cells(1, 2, 5, 6, 0), EntrancePosition = new int[] { 1, 4, 0 } },
                "Toilets", "Toilets on the ground floor", "Toalety", "Toalety v přízemí", 85, 85, 85);

            Stairway stairs = new Stairway() { Name = "Stairs", BaseFloor = 0, Floors = 2, Items = Cells(13, 13, 4, 4, 0) };
            stairs.Items.AddRange(Cells(13, 13, 4, 4, 1));
            Add(b, stairs);
        }

        /// <summary>
        /// Gives the room its English and Czech lines: its name, then what it is in the given colour.
        /// </summary>
        private static void AddRoom(Building b, Room room, string nameEn, string textEn, string nameCs, string textCs, byte r, byte g, byte bl)
        {
            room.LangLines.Add(Lines("en", nameEn, textEn, r, g, bl));
            room.LangLines.Add(Lines("cs", nameCs, textCs, r, g, bl));
            Add(b, room);
        }

        private static LangLines Lines(string language, string name, string text, byte r, byte g, byte bl)
        {
            LangLines lines = new LangLines() { Language = language };
            lines.Lines.Add(new Line() { Text = name, Size = 30 });
            lines.Lines.Add(new Line() { Text = text, Size = 15, R = r, G = g, B = bl });
            return lines;
        }

        private static void Add(Building b, MapObject mapObject)
        {
            b.BuildingDictionary[mapObject.Type].Add(mapObject.Name, mapObject);
        }

        /// <summary>
        /// The cells of x0..x1 by y0..y1 on floor z, both ranges inclusive.
        /// </summary>
        private static List<MapItem> Cells(int x0, int x1, int y0, int y1, int z)
        {
            List<MapItem> items = new List<MapItem>();
            for (int x = x0; x <= x1; x++)
            {
                for (int y = y0; y <= y1; y++)
                {
                    items.Add(new MapItem() { X = x, Y = y, Z = z });
                }
            }
            return items;
        }
    }
}
