/*
 * Marks a map object as a hall and, once every object has placed its cells in Building.Map, opens
 * the walls where its cells touch cells of another hall, so halls join into one walkable area.
 */
using System;
using System.CodeDom;

namespace WpfApplication1.Map.Objects
{
    public class Hall : MapObject
    {
        public Hall()
        {
            Type = EnumMapObject.Hall;
        }

        /// <summary>
        /// For each cell and each of the four sides, if the neighbour is not part of this hall but
        /// is a grid cell owned by a Hall, both facing walls become InvWall. This overwrites the
        /// Wall that isBorder set. The side mapping is WallC toward +x, WallA toward -x, WallB
        /// toward +y and WallD toward -y. Both halls of a pair run this, which sets the same walls
        /// again.
        /// </summary>
        public void doEntrances(Building b)
        {
            foreach (MapItem mapItem in Items)
            {
                // The bounds test comes before the array index in the && chain, so an edge cell
                // never indexes outside Map.
                if ((Items.Find(item => item.X == mapItem.X + 1 && item.Y == mapItem.Y && item.Z == mapItem.Z) == null) 
                    && mapItem.X + 1 < b.X && b.Map[mapItem.X + 1, mapItem.Y, mapItem.Z] != null 
                    && b.Map[mapItem.X + 1, mapItem.Y, mapItem.Z].owner is Hall)
                {
                    mapItem.WallC = MapItem.EnumWall.InvWall;
                    b.Map[mapItem.X + 1, mapItem.Y, mapItem.Z].WallA = MapItem.EnumWall.InvWall;
                }

                if ((Items.Find(item => item.X == mapItem.X - 1 && item.Y == mapItem.Y && item.Z == mapItem.Z) == null) 
                    && mapItem.X - 1 >= 0 && b.Map[mapItem.X - 1, mapItem.Y, mapItem.Z] != null 
                    && b.Map[mapItem.X - 1, mapItem.Y, mapItem.Z].owner is Hall)
                {
                    mapItem.WallA = MapItem.EnumWall.InvWall;
                    b.Map[mapItem.X - 1, mapItem.Y, mapItem.Z].WallC = MapItem.EnumWall.InvWall;
                }

                if ((Items.Find(item => item.X == mapItem.X && item.Y == mapItem.Y + 1 && item.Z == mapItem.Z) == null)
                    && mapItem.Y + 1 < b.Y && b.Map[mapItem.X, mapItem.Y + 1, mapItem.Z] != null
                    && b.Map[mapItem.X, mapItem.Y + 1, mapItem.Z].owner is Hall)
                {
                    mapItem.WallB = MapItem.EnumWall.InvWall;
                    b.Map[mapItem.X, mapItem.Y + 1, mapItem.Z].WallD = MapItem.EnumWall.InvWall;
                }

                if ((Items.Find(item => item.X == mapItem.X && item.Y == mapItem.Y - 1 && item.Z == mapItem.Z) == null)
                    && mapItem.Y - 1 >= 0 && b.Map[mapItem.X, mapItem.Y - 1, mapItem.Z] != null
                    && b.Map[mapItem.X, mapItem.Y - 1, mapItem.Z].owner is Hall)
                {
                    mapItem.WallD = MapItem.EnumWall.InvWall;
                    b.Map[mapItem.X, mapItem.Y - 1, mapItem.Z].WallB = MapItem.EnumWall.InvWall;
                }
            }
        }


    }
}
