/*
 * Finds routes through the building with A* search over the cell graph in MapItem.NextBlocks.
 * Straight-line distance serves as both step cost and estimate. The open and close lists hold
 * NodeDist records: a cell, its predecessor, the cost so far and the estimate. getPath resets both
 * lists, search fills them, and doWay follows predecessor links back from the last close entry. A
 * static overload returns a fixed route from the stored position instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls.Primitives;
using System.Xml.Serialization;
using WpfApplication1.Map.Objects;

namespace WpfApplication1.Map.Path
{
    public class Path
    {
        private Building building;
        /// <summary>
        /// Records still to expand; kept in order of total estimate by search.
        /// </summary>
        private List<NodeDist> open = new List<NodeDist>();
        /// <summary>
        /// Records already expanded; the final entry is the end of the found route.
        /// </summary>
        private List<NodeDist> close = new List<NodeDist>();

        public Path(Building building)
        {
            this.building = building;
        }

        #region path

        /// <summary>
        /// Returns the fixed route from PathTo78, not a search result.
        /// </summary>
        public static List<MapItem> getPath(Building building)
        {
            return PathTo78(building);
        }

        /// <summary>
        /// Returns the cells from start to end inclusive: only start when start equals end, and an
        /// empty list when no route exists.
        /// </summary>
        public List<MapItem> getPath(MapItem start, MapItem end)
        {
            open = new List<NodeDist>();
            close = new List<NodeDist>();
            return search(start, end) ? doWay() : new List<MapItem>();
        }

        /// <summary>
        /// Needs Building.Position, which FromXml sets only when the stored position names an
        /// existing cell.
        /// </summary>
        public List<MapItem> getPath(MapItem end)
        {
            return getPath(building.Position, end);
        }

        #endregion

        #region Test functions

        /// <summary>
        /// Reads 15 cells at fixed offsets from PosX, PosY and PosZ with no checks, so the grid
        /// must reach PosX + 10 and PosY + 4.
        /// </summary>
        private static List<MapItem> PathTo78(Building building)
        {
            List<MapItem> path = new List<MapItem>
            {
                building.Map[building.PosX, building.PosY, building.PosZ],
                building.Map[building.PosX + 1, building.PosY, building.PosZ],
                building.Map[building.PosX + 1, building.PosY + 1, building.PosZ],
                building.Map[building.PosX + 1, building.PosY + 2, building.PosZ],
                building.Map[building.PosX + 1, building.PosY + 3, building.PosZ],
                building.Map[building.PosX + 2, building.PosY + 3, building.PosZ],
                building.Map[building.PosX + 3, building.PosY + 3, building.PosZ],
                building.Map[building.PosX + 4, building.PosY + 3, building.PosZ],
                building.Map[building.PosX + 5, building.PosY + 3, building.PosZ],
                building.Map[building.PosX + 6, building.PosY + 3, building.PosZ],
                building.Map[building.PosX + 7, building.PosY + 3, building.PosZ],
                building.Map[building.PosX + 8, building.PosY + 3, building.PosZ],
                building.Map[building.PosX + 9, building.PosY + 3, building.PosZ],
                building.Map[building.PosX + 10, building.PosY + 3, building.PosZ],
                building.Map[building.PosX + 10, building.PosY + 4, building.PosZ]
            };

            return path;
        }

        #endregion

        #region private functions

        /// <summary>
        /// Sorts ascending by total estimate. List.Sort is not stable, so records with equal totals
        /// come out in no fixed order.
        /// </summary>
        private static int ComperNode(NodeDist x, NodeDist y)
        {
            if (x.getSumOfDistaces() > y.getSumOfDistaces())
            {
                return 1;
            }
            if (x.getSumOfDistaces() == y.getSumOfDistaces())
            {
                return 0;
            }
            return -1;
        }

        private bool search(MapItem startNode, MapItem endNode) //A* function
        {
            // The start alone goes to close, so doWay returns just that cell.
            if (startNode.Equals(endNode))
            {
                close.Add(new NodeDist(startNode, null, 0, 0));
                return true;
            }

            // Expands the start without putting it in close, using cost 0 and the straight-line
            // distance to the end as its estimate.
            pusheNodes(new NodeDist(startNode, null, 0, distance(startNode, endNode)), endNode);

            // while open isn't empty
            while (open.Any())
            {
                // Re-sorts the whole list on every step so the cheapest record is first.
                open.Sort(ComperNode); // sorts by sum of distances
                NodeDist next = open.First(); // the shortest distance
                open.Remove(next); // remove the shortest distance from open list
                close.Add(next); // put the shortest on the close list
                // The goal test happens when the end is generated as a neighbour, so search stops
                // at the first route that reaches it.
                if (pusheNodes(next, endNode))
                {
                    // path was find 
                    return true;
                }
            }
            // Open ran out without reaching the end, so no route exists.
            return false;
        }

        /// <summary>
        /// Each neighbour's cost is the parent's cost plus the step length: 1 for a straight or
        /// vertical step, about 1.41 for a diagonal. Its estimate is the straight-line distance to
        /// the end. Example: parent cost 3 at (2,2,0), neighbour (3,2,0), end (6,5,0) gives cost 4,
        /// estimate 4.24, total 8.24.
        /// </summary>
        private bool pusheNodes(NodeDist node, MapItem endNode)
        {
            foreach (MapItem expanded in node.Expand())
            {
                NodeDist temp = new NodeDist(expanded, node, node.getDistFromStart() + distance(expanded, node.getNode()), distance(expanded, endNode));

                if (expanded.Equals(endNode))
                {
                    // Adding the end record last in close lets doWay start from it.
                    close.Add(temp);
                    return true;
                }

                // If the cell is already closed, containsClose either reopens it with the cheaper
                // record or drops the new one; otherwise containsOpen adds it or keeps the cheaper
                // of the two.
                if (!containsClose(temp))
                {
                    containsOpen(temp);
                }
            }

            return false;
        }

        /// <summary>
        /// Starts from close.Last(), which is the end record or the lone start record. Example: end
        /// C with predecessor B, whose predecessor is start A, collects C, B, A and reverses it to
        /// A, B, C.
        /// </summary>
        private List<MapItem> doWay()
        {
            List<MapItem> path = new List<MapItem>();
            NodeDist node = close.Last();
            path.Add(node.getNode()); // add end way point

            while (node.getPrev() != null)
            {
                node = node.getPrev();
                path.Add(node.getNode());    // add others way points 
            }

            path.Reverse();
            return path;
        }

        #region open and close checking

        /// <summary>
        /// When the cell is already open, the new record replaces the old one only if its total is
        /// smaller. The loop returns right after that change, so the modified list is never
        /// iterated again.
        /// </summary>
        private bool containsOpen(NodeDist node)
        {
            foreach (NodeDist temp in open)
            {
                if (temp.getNode().Equals(node.getNode()))
                {
                    if (node.getSumOfDistaces() < temp.getSumOfDistaces())
                    {
                        open.Remove(temp);
                        open.Add(node);
                    }
                    return true;
                }
            }

            open.Add(node);
            return false;
        }

        /// <summary>
        /// A closed cell reached with a smaller total is moved back to open with the new record, so
        /// its neighbours are expanded again with the lower cost.
        /// </summary>
        private bool containsClose(NodeDist nodeDist)
        {
            NodeDist node = close.Find(x => x.getNode().Equals(nodeDist.getNode()));
            if (node != null)
            {
                if (nodeDist.getSumOfDistaces() < node.getSumOfDistaces())
                {
                    // removed the bigger distance
                    // change it from close to open and recount the distance
                    open.Add(nodeDist);
                    close.Remove(node);
                }
                return true;
            }

            return false;
        }

        #endregion

        #region help function

        /// <summary>
        /// Straight-line distance in grid units, e.g. (0,0,0) to (3,4,0) gives 5.
        /// </summary>
        private double distance(MapItem from, MapItem to)
        {
            return Math.Sqrt(Math.Pow(to.X - from.X, 2) + Math.Pow(to.Y - from.Y, 2) + Math.Pow(to.Z - from.Z, 2));
        }

        /// <summary>
        /// One search record. The prev links form the chain that doWay walks back to the start.
        /// </summary>
        private class NodeDist
        {
            private MapItem node;
            private NodeDist prev;
            private double distFromStart;
            private double distToTarget;

            public NodeDist(MapItem node, NodeDist prev, double distFromStart, double distToTarget)
            {
                this.node = node;
                this.distFromStart = distFromStart;
                this.distToTarget = distToTarget;
                this.prev = prev;
            }

            public MapItem getNode()
            {
                return node;
            }

            public NodeDist getPrev()
            {
                return prev;
            }

            public double getDistFromStart()
            {
                return distFromStart;
            }

            public double getDistToTarget()
            {
                return distToTarget;
            }

            public double getSumOfDistaces()
            {
                return distFromStart + distToTarget;
            }

            /// <summary>
            /// Drops neighbours owned by an object of Type Room; WC and other types stay. The
            /// removal works on the cell's own NextBlocks list, so those links are gone for later
            /// searches too, and a Room-owned cell can only be a route's start, never reached.
            /// </summary>
            public List<MapItem> Expand()
            {
                List<MapItem> t = node.NextBlocks;
                List<MapItem> remove = new List<MapItem>();
                foreach (MapItem n in t)
                {
                    if (n.owner.Type == MapObject.EnumMapObject.Room)
                        remove.Add(n);
                }
                foreach (MapItem n in remove)
                {
                    t.Remove(n);
                }
                return t;
            }
        }

        #endregion
        
        #endregion
    }
}
