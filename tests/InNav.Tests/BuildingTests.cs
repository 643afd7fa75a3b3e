using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using WpfApplication1.Map;
using WpfApplication1.Map.Objects;
using Xunit;

namespace InNav.Tests
{
    /// <summary>
    /// Buildings made in memory and joined as Building.FromXml joins them (its map objects' lines
    /// need WPF): each object's FromXML, halls first, then the halls' doEntrances, then MakeNeighbors.
    /// </summary>
    public class BuildingTests
    {
        /// <summary>
        /// Two floors, 5 x 3. Floor 0: the Lobby (x 0, y 1-2) meets Corridor0 (y 0), which meets
        /// East (x 4, y 0-1); office R0 (x 1-3, y 1-2) lies between the Lobby and the stairway at
        /// (4, 2). Floor 1: Corridor1 (y 2) and lab R1 (y 0-1).
        /// </summary>
        private static Building TwoFloors(out Room r0, out Room r1)
        {
            r0 = new Room() { Name = "R0", RoomType = "Office", Items = Cells(1, 3, 1, 2, 0, 0), EntrancePosition = new int[] { 2, 0, 0 } };
            r1 = new Room() { Name = "R1", RoomType = "Lab", Items = Cells(0, 3, 0, 1, 1, 1), EntrancePosition = new int[] { 1, 2, 1 } };
            Building b = Load(5, 3, 2,
                new Hall() { Name = "Lobby", Items = Cells(0, 0, 1, 2, 0, 0) },
                new Hall() { Name = "Corridor0", Items = Cells(0, 3, 0, 0, 0, 0) },
                new Hall() { Name = "East", Items = Cells(4, 4, 0, 1, 0, 0) },
                new Hall() { Name = "Corridor1", Items = Cells(0, 3, 2, 2, 1, 1) },
                r0,
                r1,
                new Stairway() { Name = "Stairs", BaseFloor = 0, Floors = 2, Items = Cells(4, 4, 2, 2, 0, 1) });
            b.Position = b.Map[0, 2, 0];
            return b;
        }

        private static Building Load(int x, int y, int z, params MapObject[] objects)
        {
            Building b = new Building();
            b.CreatBuilding(x, y, z);
            foreach (MapObject mapObject in objects)
            {
                mapObject.FromXML(b);
            }
            foreach (Hall hall in objects.OfType<Hall>())
            {
                hall.doEntrances(b);
            }
            typeof(Building).GetMethod("MakeNeighbors", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(b, null);
            return b;
        }

        private static List<MapItem> Cells(int x0, int x1, int y0, int y1, int z0, int z1)
        {
            List<MapItem> items = new List<MapItem>();
            for (int x = x0; x <= x1; x++)
                for (int y = y0; y <= y1; y++)
                    for (int z = z0; z <= z1; z++)
                        items.Add(new MapItem() { X = x, Y = y, Z = z });
            return items;
        }

        [Fact]
        public void NavigateWalksFromThePositionToTheDoorAroundRooms()
        {
            Building b = TwoFloors(out Room r0, out Room r1);

            List<MapItem> path = new WpfApplication1.Map.Path.Path(b).getPath(r1.Entrance);

            Assert.Same(b.Position, path.First());
            Assert.Same(r1.Entrance, path.Last());
            for (int i = 1; i < path.Count; i++)
            {
                MapItem a = path[i - 1], c = path[i];
                Assert.Equal(1, Math.Abs(a.X - c.X) + Math.Abs(a.Y - c.Y) + Math.Abs(a.Z - c.Z));
                Assert.True(a.Z == c.Z || (a.owner is Stairway && c.owner is Stairway));
            }
            Assert.DoesNotContain(path, cell => cell.owner is Room);
            // Round R0 through the halls: 8 steps on floor 0, the stairs, 3 steps on floor 1.
            Assert.Equal(13, path.Count);

            // When the position is the target, the walk is that one cell.
            Assert.Equal(new List<MapItem>() { b.Position }, new WpfApplication1.Map.Path.Path(b).getPath(b.Position, b.Position));
            // Two halls that don't meet: no walk at all, rather than one that stops short.
            Building apart = Load(3, 1, 1, new Hall() { Name = "West", Items = Cells(0, 0, 0, 0, 0, 0) }, new Hall() { Name = "East", Items = Cells(2, 2, 0, 0, 0, 0) });
            Assert.Empty(new WpfApplication1.Map.Path.Path(apart).getPath(apart.Map[0, 0, 0], apart.Map[2, 0, 0]));
        }

        [Fact]
        public void WallsDoorsAndJoinedHalls()
        {
            Building b = TwoFloors(out Room r0, out Room r1);

            // The room's outer edges are walls.
            Assert.Equal(MapItem.EnumWall.Wall, b.Map[1, 2, 0].WallA);
            Assert.Equal(MapItem.EnumWall.Wall, b.Map[1, 2, 0].WallB);
            Assert.Equal(MapItem.EnumWall.Wall, b.Map[3, 1, 0].WallC);
            // The entrance and the room's cell beside it face each other with a door.
            Assert.Equal(MapItem.EnumWall.Door, r0.Entrance.WallB);
            Assert.Equal(MapItem.EnumWall.Door, b.Map[2, 1, 0].WallD);
            Assert.Equal(MapItem.EnumWall.Wall, b.Map[1, 1, 0].WallD);
            // Two halls that meet are open to each other; a hall and a stairway are not.
            Assert.Equal(MapItem.EnumWall.InvWall, b.Map[0, 1, 0].WallD);
            Assert.Equal(MapItem.EnumWall.InvWall, b.Map[0, 0, 0].WallB);
            Assert.Equal(MapItem.EnumWall.InvWall, b.Map[3, 0, 0].WallC);
            Assert.Equal(MapItem.EnumWall.Wall, b.Map[4, 1, 0].WallB);
        }

        [Fact]
        public void StairwayLinksFloorsOnlyWithinItsRange()
        {
            Building b = Load(1, 1, 4, new Stairway() { Name = "Stairs", BaseFloor = 1, Floors = 2, Items = Cells(0, 0, 0, 0, 0, 3) });

            // Up only while BaseFloor + Floors > z + 1: from floor 1, not from floor 2.
            Assert.Contains(b.Map[0, 0, 2], b.Map[0, 0, 1].NextBlocks);
            Assert.DoesNotContain(b.Map[0, 0, 3], b.Map[0, 0, 2].NextBlocks);
            // Down only to BaseFloor or above: from floor 2, not from floor 1.
            Assert.Contains(b.Map[0, 0, 1], b.Map[0, 0, 2].NextBlocks);
            Assert.DoesNotContain(b.Map[0, 0, 0], b.Map[0, 0, 1].NextBlocks);
        }
    }
}
