/*
 * Reads and writes the SQLite Map and MapItem tables. The Map table holds each user's maps with a
 * name and a path. The MapItem table records where an item of a given type and ItemID sits, with
 * -1 as ParentMapID meaning no parent. Every method opens its own connection from connectString
 * and formats its values into the SQL text; only map name and path are passed as parameters. In
 * memory, MapItemID -1, IsInMap false and coordinate (0,0) mark an unplaced item, and
 * SetMapItemInfo, AddMapItem and DeleteMapItem keep those fields in step with the table.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SQLite;
using SurveillanceSystem.Models;
using System.Windows;

namespace SurveillanceSystem.Helper
{
    internal static partial class Nat_SQLiteDatabaseHelper
    {
        /// <summary>
        /// Fills mapItem's placement from the first MapItem row matching its type and ItemID, or
        /// resets it to the unplaced state when no row exists. A NULL in any column read here
        /// parses as empty text and throws.
        /// </summary>
        public static void SetMapItemInfo(MapItem mapItem)
        {
            // select map item
            string strSelectMapItem = string.Format(@"SELECT * 
                                                FROM MapItem 
                                                WHERE MapItemTypeID = {0} AND ItemID = {1}", (int)mapItem.Type, mapItem.ItemID);
            DataTable dtMapItem = new DataTable();
            SQLiteDataAdapter sqliteDataAdapter = new SQLiteDataAdapter(strSelectMapItem, connectString);
            sqliteDataAdapter.Fill(dtMapItem);
            if (dtMapItem.Rows.Count > 0)
            {
                DataRow drMapItem = dtMapItem.Rows[0];
                int parentMapID = int.Parse(drMapItem["ParentMapID"].ToString());
                int thisMapItemID = int.Parse(drMapItem["ID"].ToString());
                double coordinateX = double.Parse(drMapItem["CoordinateX"].ToString());
                double coordinateY = double.Parse(drMapItem["CoordinateY"].ToString());

                // The parent is a placeholder Map that carries only its ID, with user -1 and an
                // empty name and path. For example, ParentMapID 7 gives a Map with ID 7 and
                // nothing else loaded.
                Map parentMap = null;
                if (parentMapID != -1)
                {
                    parentMap = new Map(parentMapID, -1, string.Empty, string.Empty);
                }

                mapItem.ParentMap = parentMap;
                mapItem.MapItemID = thisMapItemID;
                mapItem.IsInMap = true;
                mapItem.Coordinate = new Point(coordinateX, coordinateY);
                return;
            }

            mapItem.ParentMap = null;
            mapItem.MapItemID = -1;
            mapItem.IsInMap = false;
            mapItem.Coordinate = new Point(0, 0);
        }

        /// <summary>
        /// Inserts a row for mapItem and then stores the new row's ID in MapItemID, which
        /// UpdateMapItem and DeleteMapItem use as their key. A null ParentMap is written as -1, the
        /// no-parent marker that SetMapItemInfo reads back.
        /// </summary>
        public static void AddMapItem(MapItem mapItem)
        {
            string strInsert = string.Empty;
            int pmapID = -1;
            if (mapItem.ParentMap != null)
            {
                pmapID = mapItem.ParentMap.ID;
            }

            // Coordinates are stored as quoted text from ToString and read back by double.Parse,
            // so both directions use the current culture's number format.
            strInsert = string.Format(@"INSERT INTO MapItem  
                (UserID, ParentMapID, MapItemTypeID, ItemID, CoordinateX, CoordinateY)
                VALUES 
                ({0}, {1}, {2}, {3}, '{4}', '{5}')", mapItem.MyUserID, pmapID, (int)mapItem.Type, mapItem.ItemID, mapItem.Coordinate.X.ToString(), mapItem.Coordinate.Y.ToString());
            using (SQLiteConnection sqliteConnection = new SQLiteConnection(connectString))
            {
                SQLiteCommand sqliteCommand = new SQLiteCommand(strInsert, sqliteConnection);
                sqliteConnection.Open();

                sqliteCommand.ExecuteNonQuery();
            }

            mapItem.MapItemID = GetInsertedMapItemID();
        }

        /// <summary>
        /// Rewrites only the coordinates of the row whose ID is MapItemID. Parent, type and owner
        /// stay unchanged, so the item must already have been stored by AddMapItem.
        /// </summary>
        public static void UpdateMapItem(MapItem mapItem)
        {
            string strInsert = string.Empty;

            strInsert = string.Format(@"UPDATE MapItem SET
                CoordinateX = '{0}', CoordinateY = '{1}'
                WHERE ID = {2}", mapItem.Coordinate.X.ToString(), mapItem.Coordinate.Y.ToString(), mapItem.MapItemID);
            using (SQLiteConnection sqliteConnection = new SQLiteConnection(connectString))
            {
                SQLiteCommand sqliteCommand = new SQLiteCommand(strInsert, sqliteConnection);
                sqliteConnection.Open();

                sqliteCommand.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Deletes the row by MapItemID, then resets the in-memory fields to the same unplaced
        /// values SetMapItemInfo uses when no row exists.
        /// </summary>
        public static void DeleteMapItem(MapItem mapItem)
        {
            string strDelete = string.Empty;

            strDelete = string.Format("DELETE FROM MapItem WHERE ID = {0}", mapItem.MapItemID);
            using (SQLiteConnection sqliteConnection = new SQLiteConnection(connectString))
            {
                SQLiteCommand sqliteCommand = new SQLiteCommand(strDelete, sqliteConnection);
                sqliteConnection.Open();
                sqliteCommand.ExecuteNonQuery();
            }

            mapItem.ParentMap = null;
            mapItem.MapItemID = -1;
            mapItem.IsInMap = false;
            mapItem.Coordinate = new Point(0, 0);
        }

        /// <summary>
        /// Loads all maps of the given user together with their map item info
        /// </summary>
        /// <returns>Maps of the user</returns>
        public static ObservableCollection<Map> GetMaps(int userID)
        {
            string strSelect = string.Format(@"SELECT * 
                                                FROM Map
                                                WHERE UserID = {0}", userID);
            DataTable dt = new DataTable();
            SQLiteDataAdapter sqliteDataAdapter = new SQLiteDataAdapter(strSelect, connectString);
            sqliteDataAdapter.Fill(dt);

            // When the user has no maps, the result is an empty collection, never null.
            ObservableCollection<Map> rValue = new ObservableCollection<Map>();
            if (dt.Rows.Count > 0)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    int id = int.Parse(dr["ID"].ToString());
                    string name = dr["Name"].ToString();
                    string path = dr["Path"].ToString();

                    Map map = new Map(id, userID, name, path);
                    // A Map is itself a MapItem, so this looks up where the map sits inside a
                    // parent map, at the cost of one extra query per map.
                    SetMapItemInfo(map);
                    rValue.Add(map);
                }
            }

            return rValue;
        }

        /// <summary>
        /// Inserts the map under its UserID, writing a null name or path as empty text, then
        /// assigns the new ID from GetInsertedMapID.
        /// </summary>
        public static void AddMap(Map map)
        {
            string strInsert = string.Empty;

            strInsert = string.Format(@"INSERT INTO Map 
                (UserID, Name, Path)
                VALUES 
                ({0}, @Name, @Path)", map.UserID);
            using (SQLiteConnection sqliteConnection = new SQLiteConnection(connectString))
            {
                SQLiteCommand sqliteCommand = new SQLiteCommand(strInsert, sqliteConnection);
                sqliteCommand.Parameters.AddWithValue("@Name", map.Name ?? string.Empty);
                sqliteCommand.Parameters.AddWithValue("@Path", map.Path ?? string.Empty);
                sqliteConnection.Open();

                sqliteCommand.ExecuteNonQuery();
            }

            map.ID = GetInsertedMapID();
        }

        /// <summary>
        /// Changes only the name and path of the row with map.ID; UserID is left as it was.
        /// </summary>
        public static void UpdateMap(Map map)
        {
            string strInsert = string.Empty;

            strInsert = string.Format(@"UPDATE Map SET
                Name = @Name, Path = @Path
                WHERE ID = {0}", map.ID);
            using (SQLiteConnection sqliteConnection = new SQLiteConnection(connectString))
            {
                SQLiteCommand sqliteCommand = new SQLiteCommand(strInsert, sqliteConnection);
                sqliteCommand.Parameters.AddWithValue("@Name", map.Name ?? string.Empty);
                sqliteCommand.Parameters.AddWithValue("@Path", map.Path ?? string.Empty);
                sqliteConnection.Open();

                sqliteCommand.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Deletes the Map row first. ClearMapItem then handles the MapItem rows of this map and of
        /// everything in its MapItems.
        /// </summary>
        public static void DeleteMap(Map map)
        {
            string strInsert = string.Empty;

            strInsert = string.Format("DELETE FROM Map WHERE ID = {0}", map.ID);
            using (SQLiteConnection sqliteConnection = new SQLiteConnection(connectString))
            {
                SQLiteCommand sqliteCommand = new SQLiteCommand(strInsert, sqliteConnection);
                sqliteConnection.Open();
                sqliteCommand.ExecuteNonQuery();
            }

            // Nested maps reached through this call have only their MapItem rows handled; their
            // rows in the Map table remain.
            ClearMapItem(map);
        }

        /// <summary>
        /// Walks the items depth first. For a Map, every entry in MapItems, and their own entries
        /// recursively, is handled before the map itself. A null item does nothing.
        /// </summary>
        public static void ClearMapItem(MapItem mapItem)
        {
            if (mapItem != null)
            {
                if (mapItem.Type == Types.MapItemType.Map)
                {
                    Map map = mapItem as Map;
                    if (map.MapItems.Count > 0)
                    {
                        foreach (MapItem item in map.MapItems)
                        {
                            ClearMapItem(item);
                        }
                    }
                }

                // Each item is handed to SQLiteDatabaseHelper.DeleteMapItem, a different class
                // from this one's DeleteMapItem.
                SQLiteDatabaseHelper.DeleteMapItem(mapItem);
            }
        }

        /// <summary>
        /// Points to a database file in a subfolder of the current user's roaming application-data
        /// folder. The field is public and not readonly, so it can be reassigned before any query
        /// runs.
        /// </summary>
        public static string connectString = @"Data Source=" + System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + @"\TALDAREN\DatabaseTmp.db";
    }
}
