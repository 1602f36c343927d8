/*
 * Keeps users' maps and the placement of items on them in a per-user SQLite file. The Map table
 * holds each map's name and path, and the MapItem table records which item, keyed by type and
 * ItemID, sits on which parent map at what coordinates. A MapItem's MapItemID, ParentMap, IsInMap
 * and Coordinate mirror its row: SetMapItemInfo loads them, AddMapItem and DeleteMapItem write
 * them, and -1 marks no row or no parent. Maps are map items themselves, so loading a map also
 * loads its placement, and deleting one clears placements recursively.
 */
using System;
using System.Data.SQLite;
using System.Data;
using System.Collections.ObjectModel;
using SurveillanceSystem.Models;
using System.Windows;
using SurveillanceSystem.Types;
using System.IO;

namespace SurveillanceSystem.Helper
{
    static partial class SQLiteDatabaseHelper
    {       
        /// <summary>
        /// The database file lives in a TALDAREN folder under the user's roaming application data, so
        /// each Windows user gets a separate store.
        /// </summary>
        public static string connectString = @"Data Source=" + Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\TALDAREN\Database.db";

        /// <summary>
        /// Reads only the first matching row; with none, the item is reset to the unplaced state
        /// that DeleteMapItem also leaves.
        /// </summary>
        public static void SetMapItemInfo(MapItem mapItem)
        {
            string sql = string.Format(@"SELECT * 
                                                FROM MapItem 
                                                WHERE MapItemTypeID = {0} AND ItemID = {1}", (int)mapItem.Type, mapItem.ItemID);
            DataTable dt = new DataTable();
            SQLiteDataAdapter da = new SQLiteDataAdapter(sql, connectString);
            da.Fill(dt);
            if (dt.Rows.Count > 0)
            {
                DataRow row = dt.Rows[0];
                // Each column is parsed from its text form, and CoordinateX and CoordinateY go
                // through the current culture, matching how AddMapItem wrote them.
                int parentMapID = int.Parse(row["ParentMapID"].ToString());
                int id = int.Parse(row["ID"].ToString());
                double coordinateX = double.Parse(row["CoordinateX"].ToString());
                double coordinateY = double.Parse(row["CoordinateY"].ToString());
                Map parentMap = null;
                if (parentMapID != -1)
                {
                    // The parent is a stub holding only its ID, with UserID -1 and an empty name
                    // and path; it is not read from the Map table.
                    parentMap = new Map(parentMapID, -1, string.Empty, string.Empty);
                }
                mapItem.ParentMap = parentMap;
                mapItem.MapItemID = id;
                mapItem.IsInMap = true;
                mapItem.Coordinate = new Point(coordinateX, coordinateY);
            }
            else
            {
                mapItem.ParentMap = null;
                mapItem.MapItemID = -1;
                mapItem.IsInMap = false;
                mapItem.Coordinate = new Point(0, 0);
            }
        }

        public static void AddMapItem(MapItem mapItem)
        {
            string userID = mapItem.MyUserID.ToString();
            // An item without a parent is stored with ParentMapID -1, the value SetMapItemInfo
            // treats as no parent.
            string parentMapID = "-1";
            string mediaSourceTypeID = ((int)mapItem.Type).ToString();
            string itemID = mapItem.ItemID.ToString();
            // Coordinates are stored as culture-formatted text, for example 1.5 becomes "1,5"
            // under a comma-decimal culture, so reading them back needs the same culture.
            string coordinateX = mapItem.Coordinate.X.ToString();
            string coordinateY = mapItem.Coordinate.Y.ToString();
            if (mapItem.ParentMap != null)
            {
                parentMapID = mapItem.ParentMap.ID.ToString();
            }
            string sql = string.Format(@"INSERT INTO MapItem  
                (UserID, ParentMapID, MapItemTypeID, ItemID, CoordinateX, CoordinateY)
                VALUES 
                ({0}, {1}, {2}, {3}, @CoordinateX, @CoordinateY)", userID, parentMapID, mediaSourceTypeID,
                itemID);
            using (SQLiteConnection con = new SQLiteConnection(connectString))
            {
                SQLiteCommand cmd = new SQLiteCommand(sql, con);
                cmd.Parameters.AddWithValue("@CoordinateX", coordinateX);
                cmd.Parameters.AddWithValue("@CoordinateY", coordinateY);
                con.Open();
                cmd.ExecuteNonQuery();
            }
            // The new row's ID is fetched only after the connection has closed, and it becomes the
            // key that UpdateMapItem and DeleteMapItem use.
            mapItem.MapItemID = GetInsertedMapItemID();
        }

        /// <summary>
        /// Moves an already placed item by changing only its coordinates. MapItemID must come from
        /// SetMapItemInfo or AddMapItem; with -1, no row matches and nothing changes.
        /// </summary>
        public static void UpdateMapItem(MapItem mapItem)
        {
            string coordinateX = mapItem.Coordinate.X.ToString();
            string coordinateY = mapItem.Coordinate.Y.ToString();
            string sql = string.Format(@"UPDATE MapItem SET
                CoordinateX = @CoordinateX, CoordinateY = @CoordinateY
                WHERE ID = {0}", mapItem.MapItemID);
            using (SQLiteConnection con = new SQLiteConnection(connectString))
            {
                SQLiteCommand cmd = new SQLiteCommand(sql, con);
                cmd.Parameters.AddWithValue("@CoordinateX", coordinateX);
                cmd.Parameters.AddWithValue("@CoordinateY", coordinateY);
                con.Open();
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Deletes the placement row by MapItemID, then resets the object to the unplaced state: no
        /// parent, ID -1, not in map, origin.
        /// </summary>
        public static void DeleteMapItem(MapItem mapItem)
        {
            string sql = string.Format(@"DELETE FROM MapItem WHERE ID = {0}", mapItem.MapItemID);
            using (SQLiteConnection con = new SQLiteConnection(connectString))
            {
                SQLiteCommand cmd = new SQLiteCommand(sql, con);
                con.Open();
                cmd.ExecuteNonQuery();
            }
            mapItem.ParentMap = null;
            mapItem.MapItemID = -1;
            mapItem.IsInMap = false;
            mapItem.Coordinate = new Point(0, 0);
        }

        /// <summary>
        /// Returns an empty collection when the user has no maps. Each map found also gets its own
        /// placement loaded, since a Map is passed as a MapItem.
        /// </summary>
        public static ObservableCollection<Map> GetMaps(int userID)
        {
            string sql = string.Format(@"SELECT * 
                                                FROM Map
                                                WHERE UserID = {0}", userID);
            DataTable dt = new DataTable();
            SQLiteDataAdapter da = new SQLiteDataAdapter(sql, connectString);
            da.Fill(dt);
            ObservableCollection<Map> maps = new ObservableCollection<Map>();
            if (dt.Rows.Count > 0)
            {
                foreach (DataRow row in dt.Rows)
                {
                    int id = int.Parse(row["ID"].ToString());
                    string name = row["Name"].ToString();
                    string path = row["Path"].ToString();
                    Map map = new Map(id, userID, name, path);
                    SetMapItemInfo(map);
                    maps.Add(map);
                }
            }
            return maps;
        }

        /// <summary>
        /// Null names or paths are stored as empty strings, and the new ID is written back to
        /// map.ID.
        /// </summary>
        public static void AddMap(Map map)
        {
            string sql = string.Format(@"INSERT INTO Map 
                (UserID, Name, Path)
                VALUES 
                ({0}, @Name, @Path)", map.UserID);
            using (SQLiteConnection con = new SQLiteConnection(connectString))
            {
                SQLiteCommand cmd = new SQLiteCommand(sql, con);
                cmd.Parameters.AddWithValue("@Name", map.Name ?? string.Empty);
                cmd.Parameters.AddWithValue("@Path", map.Path ?? string.Empty);
                con.Open();
                cmd.ExecuteNonQuery();
            }
            map.ID = GetInsertedMapID();
        }

        public static void UpdateMap(Map map)
        {
            string sql = string.Format(@"UPDATE Map SET
                Name = @Name, Path = @Path
                WHERE ID = {0}", map.ID);
            using (SQLiteConnection con = new SQLiteConnection(connectString))
            {
                SQLiteCommand cmd = new SQLiteCommand(sql, con);
                cmd.Parameters.AddWithValue("@Name", map.Name ?? string.Empty);
                cmd.Parameters.AddWithValue("@Path", map.Path ?? string.Empty);
                con.Open();
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Removes the Map row first, then its own placement and the placements of the items held
        /// in map.MapItems; rows reached only through the database are not touched.
        /// </summary>
        public static void DeleteMap(Map map)
        {
            string sql = string.Format(@"DELETE FROM Map WHERE ID = {0}", map.ID);
            using (SQLiteConnection con = new SQLiteConnection(connectString))
            {
                SQLiteCommand cmd = new SQLiteCommand(sql, con);
                con.Open();
                cmd.ExecuteNonQuery();
            }
            ClearMapItem(map);
        }

        /// <summary>
        /// Works depth first: a Map's children are cleared before the map's own placement row.
        /// Nested maps lose only their placement rows, not their Map rows. A null item is ignored.
        /// </summary>
        public static void ClearMapItem(MapItem mapItem)
        {
            if (mapItem != null)
            {
                if (mapItem.Type == MapItemType.Map)
                {
                    // An item typed as Map must be a Map object with a non-null MapItems
                    // collection.
                    Map map = mapItem as Map;
                    if (map.MapItems.Count > 0)
                    {
                        foreach (MapItem item in map.MapItems)
                        {
                            ClearMapItem(item);
                        }
                    }
                }
                DeleteMapItem(mapItem);
            }
        }
    }
}
