/*
 * A room preset to type WC with RoomType "Toilet", so it is grouped under "Toilet" in
 * Building.RoomsDict unless its file gives another RoomType.
 */
namespace WpfApplication1.Map.Objects
{
    public class WC : Room
    {
        public WC()
        {
            Type = EnumMapObject.WC;
            RoomType = "Toilet";
        }
    }
}
