/*
 * Holds a building as a three-dimensional grid of MapItem cells, together with the map objects
 * (halls, rooms, WCs, stairways) that own those cells, and saves or loads it as XML. ToXml writes
 * the building's own attributes and tags to one file, then writes each map object to a subfolder
 * named after its type. FromXml needs X, Y and Z to be set already. It allocates Map, lets each
 * loaded object place its cells, opens the walls between neighbouring halls, resolves Position,
 * and only then links neighbouring cells for path search. RoomsDict groups the loaded rooms by
 * RoomType so callers can list and query them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using WpfApplication1.Map.Objects;

namespace WpfApplication1.Map
{
    public class Building
    {
        /// <summary>
        /// Serialized as a Tags element with one Tag child per entry, alongside the building's X to
        /// PosZ attributes.
        /// </summary>
        [XmlArray("Tags")]
        [XmlArrayItem("Tag", typeof(NfcTag))]
        public List<NfcTag> Tags = new List<NfcTag>();

        /// <summary>
        /// When true, MakeNeighbors also links the four diagonal cells on the same floor; as a
        /// static false it is off for every building.
        /// </summary>
        [XmlIgnore]
        private static bool eightDirections = false;

        /// <summary>
        /// The constructor creates one inner dictionary per EnumMapObject value, so indexing by an
        /// object's Type never misses a key; the inner key is the object's Name.
        /// </summary>
        [XmlIgnore]
        public Dictionary<MapObject.EnumMapObject, Dictionary<string, MapObject>> BuildingDictionary;

        /// <summary>
        /// Filled only by FromXml through addRoomsDict; it is keyed by RoomType, then by Name, and
        /// also takes WC objects because WC derives from Room.
        /// </summary>
        [XmlIgnore]
        public Dictionary<string, Dictionary<string, Room>> RoomsDict;

        /// <summary>
        /// Indexed [x, y, z]; a null entry means there is no cell at that position. Not serialized,
        /// so it is rebuilt by CreatBuilding or FromXml.
        /// </summary>
        [XmlIgnore]
        public MapItem[,,] Map;

        /// <summary>
        /// Set by FromXml only when PosX, PosY and PosZ point at an existing cell; otherwise it
        /// keeps its earlier value.
        /// </summary>
        [XmlIgnore]
        public MapItem Position; // my position in building

        public Building()
        {
            RoomsDict = new Dictionary<string, Dictionary<string, Room>>();
            BuildingDictionary = new Dictionary<MapObject.EnumMapObject, Dictionary<string, MapObject>>();
            // Enum.GetValues yields all four object types (Hall, Room, WC, Stairway), so every
            // type starts with an empty dictionary.
            foreach(MapObject.EnumMapObject a in Enum.GetValues(typeof (MapObject.EnumMapObject)))
            {
                BuildingDictionary.Add(a, new Dictionary<string, MapObject>());
            }
        }

        [XmlAttribute("X")]
        public int X { get; set; }

        [XmlAttribute("Y")]
        public int Y { get; set; }

        [XmlAttribute("Z")]
        public int Z { get; set; }

        [XmlAttribute("PosX")]
        public int PosX { get; set; }

        [XmlAttribute("PosY")]
        public int PosY { get; set; }

        [XmlAttribute("PosZ")]
        public int PosZ { get; set; }

        /// <summary>
        /// Replaces any earlier grid with an empty one of the given size; X, Y and Z must match it
        /// because FromXml and MakeNeighbors bound their loops by them.
        /// </summary>
        public void CreatBuilding(int x, int y, int z)
        {
            X = x;
            Y = y;
            Z = z;
            Map = new MapItem[x, y, z];
        }

        public void ToXml(string path, string fileName)
        {
            List<MapItem> list = new List<MapItem>();
            list.AddRange(Map.OfType<MapItem>().ToList());
            XUtils.Xml.XmlSerialization.ShowExceptions = true;
            // Writes this object's serializable members (X, Y, Z, PosX, PosY, PosZ and Tags) to
            // path/fileName.xml.
            XUtils.Xml.XmlSerialization.ClassToXmlFile(path, fileName + ".xml", this);

            foreach (var a in BuildingDictionary)
            {
                // Each object goes to path/<type name>/<object name>.xml, e.g. a Room named A1 is
                // written to path/Room/A1.xml.
                string mapPath = System.IO.Path.Combine(path, a.Key.ToString());
                foreach (var f in a.Value)
                {
                    XUtils.Xml.XmlSerialization.ClassToXmlFile(mapPath, f.Key + ".xml", f.Value);
                }
            }
        }

        /// <summary>
        /// X, Y and Z must already hold the grid size, typically read from the file ToXml wrote,
        /// because the grid is allocated from them before any object is loaded.
        /// </summary>
        public void FromXml(string path)
        {
            Map = new MapItem[X, Y, Z];
            List<Hall> halls = new List<Hall>();
            foreach (string folder in System.IO.Directory.GetDirectories(path))
            {
                foreach (string file in System.IO.Directory.GetFiles(folder))
                {
                    // Every file in every subfolder is read as a MapObject; the XmlInclude list on
                    // MapObject lets the concrete subtype come back.
                    MapObject mapObject = XUtils.Xml.XmlSerialization.XmlFileToClass<MapObject>(folder, System.IO.Path.GetFileName(file));
                    // Dictionary.Add throws if two files give the same Name for the same Type.
                    BuildingDictionary[mapObject.Type].Add(mapObject.Name, mapObject);
                    if (mapObject is Room)
                    {
                        addRoomsDict(mapObject as Room);
                    }
                    // Places the object's cells into Map. Halls are only collected here, because
                    // doEntrances inspects the cells of other halls, which must all be placed
                    // first.
                    mapObject.FromXML(this);
                    if (mapObject is Hall)
                    {
                        halls.Add(mapObject as Hall);
                    }
                }
            }

            foreach (var hall in halls)
            {
                hall.doEntrances(this);
            }
            // Only the upper bounds are tested, so PosX, PosY and PosZ are expected to be
            // non-negative.
            if (PosX < X && PosY < Y && PosZ < Z && Map[PosX, PosY, PosZ] != null)
            {
                this.Position = Map[PosX, PosY, PosZ];
            }          
                    
            // Runs last so that every cell is already in Map when the neighbour lists are built.
            MakeNeighbors();
        }

        /// <summary>
        /// Appends to each cell's NextBlocks every non-null cell one step along plus or minus x and
        /// y on the same floor. It ignores walls and ownership, so cells of different objects are
        /// linked too. Each bounds test keeps the index inside the grid.
        /// </summary>
        private void MakeNeighbors()
        {
            for (int x = 0; x < X; x++)
            {
                for (int y = 0; y < Y; y++)
                {
                    for (int z = 0; z < Z; z++)
                    {
                        if (Map[x, y, z] != null)
                        {
                            if (x < X - 1)
                            {
                                if (Map[x + 1, y, z] != null)
                                {
                                    Map[x, y, z].NextBlocks.Add(Map[x + 1, y, z]);
                                }
                            }

                            if (x > 0)
                            {
                                if (Map[x - 1, y, z] != null)
                                {
                                    Map[x, y, z].NextBlocks.Add(Map[x - 1, y, z]);
                                }
                            }

                            if (y < Y - 1)
                            {
                                if (Map[x, y + 1, z] != null)
                                {
                                    Map[x, y, z].NextBlocks.Add(Map[x, y + 1, z]);
                                }
                            }

                            if (y > 0)
                            {
                                if (Map[x, y - 1, z] != null)
                                {
                                    Map[x, y, z].NextBlocks.Add(Map[x, y - 1, z]);
                                }
                            }

                            // Vertical links are made only from stairway cells; the cell above or
                            // below may belong to any object.
                            if (Map[x, y, z].owner is Stairway)
                            {
                                Stairway s = Map[x, y, z].owner as Stairway;

                                // The stairway spans floors BaseFloor up to BaseFloor + Floors -
                                // 1. Example: BaseFloor 1 and Floors 3 give floors 1 to 3, so z =
                                // 2 links up (4 > 3) but z = 3 does not (4 > 4 is false).
                                if (z < Z - 1 && s.BaseFloor + s.Floors > z + 1)
                                {
                                    if (Map[x, y, z + 1] != null)
                                    {
                                        Map[x, y, z].NextBlocks.Add(Map[x, y, z + 1]);
                                    }
                                }

                                if (z > 0)
                                {
                                    // A downward link needs the floor below to be BaseFloor or
                                    // higher; e.g. with BaseFloor 1, z = 1 gets no downward link.
                                    if (Map[x, y, z - 1] != null && s.BaseFloor <= z - 1)
                                    {
                                        Map[x, y, z].NextBlocks.Add(Map[x, y, z - 1]);
                                    }
                                }
                            }


                            // Diagonal links also need both coordinates inside the grid, e.g. x +
                            // 1 < X and y + 1 < Y for the first case.
                            if (eightDirections)
                            {
                                if (y < Y - 1 && x < X - 1)
                                {
                                    if (Map[x + 1, y + 1, z] != null)
                                    {
                                        Map[x, y, z].NextBlocks.Add(Map[x + 1, y + 1, z]);
                                    }
                                }

                                if (y > 0 && x < X - 1)
                                {
                                    if (Map[x + 1, y - 1, z] != null)
                                    {
                                        Map[x, y, z].NextBlocks.Add(Map[x + 1, y - 1, z]);
                                    }
                                }

                                if (y < Y - 1 && x > 0)
                                {
                                    if (Map[x - 1, y + 1, z] != null)
                                    {
                                        Map[x, y, z].NextBlocks.Add(Map[x - 1, y + 1, z]);
                                    }
                                }

                                if (y > 0 && x > 0)
                                {
                                    if (Map[x - 1, y - 1, z] != null)
                                    {
                                        Map[x, y, z].NextBlocks.Add(Map[x - 1, y - 1, z]);
                                    }
                                }
                            }

                        }
                    }
                }
            }
        }

        public void CreateDejvicka()
        {
            Dejvice.Create(this);
        }

        #region Room Dict

        /// <summary>
        /// Creates the group the first time a RoomType appears; Add throws on a second room with
        /// the same Name within one type.
        /// </summary>
        private void addRoomsDict(Room r)
        {
            if (!RoomsDict.ContainsKey(r.RoomType))
            {
                RoomsDict.Add(r.RoomType, new Dictionary<string, Room>());
            }

            RoomsDict[r.RoomType].Add(r.Name, r);
        }

        /// <summary>
        /// Returns an empty list when no rooms have been loaded.
        /// </summary>
        public List<string> GetAllRoomsTypes()
        {
            try
            {
                return RoomsDict.Keys.ToList<string>();
            }
            catch (ArgumentNullException)
            {
                return null;
            }
        }

        /// <summary>
        /// An empty type selects the "none" group, which is Room's default RoomType. A type with no
        /// rooms raises KeyNotFoundException to the caller, because only ArgumentNullException is
        /// caught.
        /// </summary>
        public List<Room> GetAllRoomsOf(string type)
        {
            try
            {
                if (type == "")
                {
                    return RoomsDict["none"].Values.ToList();
                }
                else
                {
                    return RoomsDict[type].Values.ToList();
                }
            }
            catch (ArgumentNullException)
            {
                return null;
            }
        }

        #endregion
    }
} 
