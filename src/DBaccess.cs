/*
 * Gives the game typed read access to a SQLite database file, with one query method per table or
 * lookup. Constructing an instance decides where td.db lives on the current platform. When needed,
 * it copies the file out of the build's streaming assets into the persistent data folder, then
 * stores the resulting connection string in the connection field that every query reads. Each
 * query method binds its parameters, lists its columns, calls SqliteHelper.ExecuteDataSet, checks
 * the result with isNull, and turns the first table into JSON so LitJson can map it onto a record
 * type. Every query that matches no rows returns null rather than an empty list or an empty
 * object, so callers must test for null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using System.Data;
using Mono.Data.Sqlite;
using LitJson;

public class DBaccess  {
		/// <summary>
		/// File name of the database. It is used both as the name read from the streaming assets
		/// and as the name of the copy written to the persistent data folder.
		/// </summary>
		private string dbName ="td.db";
		/// <summary>
		/// Mono.Data.Sqlite connection string of the form "URI=file:" plus a path. GetDBassess sets
		/// it, and every query below passes it unchanged, so no query works until it holds a real
		/// path.
		/// </summary>
		private string connection = string.Empty;
	

	/// <summary>
	/// The path is resolved here because every query depends on connection, so an instance is ready
	/// to query as soon as it is constructed.
	/// </summary>
	public DBaccess()
	{
		// connection starts as string.Empty, so this test always passes on a new instance. Every
		// construction therefore runs GetDBassess, including any copy it decides to make.
		if (string.IsNullOrEmpty(connection))
		{
			GetDBassess();
		}
	}



	/// <summary>
	/// 获取资料库连接
	/// </summary>
	private void GetDBassess()
	{
		// _sourcePath is only the bare file name; both candidate locations below append it to a
		// folder.
		string _sourcePath = dbName;

		//获取在Unity编辑器中db的路径
		string _targetPath = Application.dataPath + "/Raw/" + _sourcePath;

		// On the iPhone player the path under dataPath/Raw is kept and used directly, with no
		// copy. On every other platform the database may first be copied to the persistent folder.
		if (Application.platform != RuntimePlatform.IPhonePlayer)
		{
			//复制到可写目录的默认路径
			if (!File.Exists(_targetPath) || Global.Player.WellCoverDB() || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
			{
				// A copy is made when the file is missing under Raw, when
				// Global.Player.WellCoverDB() returns true, or in either editor, so the editor
				// always works from a fresh copy. For example, a player with no file under Raw
				// copies even when WellCoverDB is false, while a desktop player whose Raw file
				// exists and whose WellCoverDB is false keeps the Raw path.
				_targetPath = Application.persistentDataPath + "/" + _sourcePath;
				// CreateDB replaces any existing file at this persistent path. If its load fails
				// it only logs the error, and the connection set below still points to this path.
				CreateDB(_targetPath, _sourcePath);

				// The stored DB version is updated only after a copy made while WellCoverDB
				// returns true. WellCoverDB is called again here rather than reusing the result
				// from the condition above.
				if (Global.Player.WellCoverDB())
				{
					Global.Player.UpdateDBversion();
					Debug.Log("已根据DB版本信息覆盖DB, 当前版本： "+Global.Player.GetDBversion());
				}
				// This message is logged after every copy, including editor and missing-file
				// copies and copies whose load reported an error.
				Debug.Log("已覆盖DB");
			}
		}
		// Whichever path was chosen above becomes the connection string. On the iPhone player, and
		// on other players that skipped the copy, it is still the path under Raw.
		connection = "URI=file:" + _targetPath;
        
	}

	/// <summary>
	/// Loads file p from the build's streaming assets through Unity's WWW loader and writes its
	/// bytes to filepath. filepath is the full destination path, while p is only the file name
	/// appended to the source folder.
	/// </summary>
	private void CreateDB(string filepath, string p)
	{
		// The default source is a jar:file URL into the assets folder of the package at dataPath,
		// the form Unity uses for streaming assets on Android. Any platform not listed in the
		// check below keeps this URL.
		string targetPath = "jar:file://" + Application.dataPath + "!/assets/" + p;
		// In both editors and on the Windows, Mac and Linux players, the database is read from the
		// plain StreamingAssets folder on disk.
		if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.LinuxPlayer)
		{
			// The editor branch here pairs with GetDBassess, which always copies in the editor, so
			// an editor session refreshes the persistent copy from StreamingAssets on every
			// construction.
			targetPath = "file://" + Application.streamingAssetsPath +"/"+p;		
		}
		// The WWW loader accepts both file and jar:file URLs, so one loading path serves every
		// branch above.
		WWW _temp = new WWW(targetPath);
		// This loop spins until isDone without yielding, blocking the calling thread for the whole
		// load. As a result, the constructor returns only after the file has been read, and the
		// copy exists before any query runs.
		while (!_temp.isDone){}

		// An empty error means the load succeeded and bytes holds the whole file. On failure
		// nothing is written and whatever file already sits at filepath is left as it was.
		if (string.IsNullOrEmpty(_temp.error))
		{
			// FileMode.Create truncates an existing file, so a previous copy, including anything
			// written into it since, is replaced by the packaged database.
			using (FileStream _tempFile = new FileStream(filepath, FileMode.Create, FileAccess.Write, FileShare.ReadWrite))
			{
				_tempFile.Write(_temp.bytes, 0, _temp.bytes.Length);
				_tempFile.Flush();
				_tempFile.Close();
			}
		}
		else
		{
			Debug.Log("错误：" + _temp.error);
		}
		// Dispose runs on both the success and the failure path, after the bytes have been written
		// or the error logged.
		_temp.Dispose();
	}


	/// <summary>
	/// Reports a result as empty when the DataSet is null, has no tables, or its first table has
	/// zero rows. Only the first table is checked because every query here reads only Tables[0]. A
	/// true result is what makes each query return null for no matches.
	/// </summary>
	private bool isNull(DataSet ds)
	{
		if (ds != null && ds.Tables != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// 根据关卡ID获得LevelFood列表
	/// </summary>
	/// <param name="levelid"></param>
	/// <returns></returns>
	public List<LevelFood> GetLevelFoodByLevelId(int levelid)
	{
		// The level id is bound as a typed parameter rather than joined into the SQL text. Every
		// filtered query below uses the same @name pattern, and each name must match the one in
		// its where clause.
		SqliteParameter[] sp = new SqliteParameter[] { new SqliteParameter("@levelid", DbType.Int32) };
		sp[0].Value = levelid;
		// tablename holds the column names to select, while the table name and the where clause
		// are passed to ExecuteDataSet as separate arguments.
		string[] tablename = new string[] { "LevelId", "FoodId","Quantity" };
		DataSet ds = SqliteHelper.ExecuteDataSet(connection, tablename, "LevelFood", "where LevelId=@levelid", CommandType.Text, sp);

		if (!isNull(ds))
		{
			// SqliteHelper.DataTableToJson serializes the first table and LitJson maps it onto a
			// list, one LevelFood per row, in the order SQLite returned them.
			return JsonMapper.ToObject<List<LevelFood>>(SqliteHelper.DataTableToJson(ds.Tables[0]));
		}
		return null;
	}
    /// <summary>
    /// Returns only the first LevelSelectFood row for the level, or null when there is none.
    /// Further rows with the same LevelId are dropped, and with no order by clause, which row comes
    /// first is left to SQLite.
    /// </summary>
    public LevelSelectFood GetLevelSelectFoodByLevelId(int levelid)
    {
        SqliteParameter[] sp = new SqliteParameter[] { new SqliteParameter("@levelid", DbType.Int32) };
        sp[0].Value = levelid;
        string[] tablename = new string[] { "LevelId", "FoodId", "FoodQuantity", "CuisineId", "CuisineQuantity" };
        DataSet ds = SqliteHelper.ExecuteDataSet(connection, tablename, "LevelSelectFood", "where LevelId=@levelid", CommandType.Text, sp);

        if (!isNull(ds))
        {
            List<LevelSelectFood> foodInfoAll = JsonMapper.ToObject<List<LevelSelectFood>>(SqliteHelper.DataTableToJson(ds.Tables[0]));
            // This count check also covers a mapping that yields no elements even though isNull
            // saw a row.
            if (foodInfoAll != null && foodInfoAll.Count > 0)
            {
                return foodInfoAll[0];
            }
        }
        return null;
    }
    /// <summary>
    /// 根据备选食物关卡ID和增加的范围，获得范围所有的备选食物
    /// </summary>
    /// <param name="minLevelid"></param>
    /// <param name="range"></param>
    /// <returns></returns>
    public List<LevelSelectFood> GetLevelSelectFoodByLevelRange(int minLevelid,int range)
    {
        SqliteParameter[] sp = new SqliteParameter[] { new SqliteParameter("@minLevelid", DbType.Int32), new SqliteParameter("@range", DbType.Int32) };
        sp[0].Value = minLevelid;
        sp[1].Value = range;
        string[] tablename = new string[] { "LevelId", "FoodId", "FoodQuantity", "CuisineId", "CuisineQuantity" };
        // "limit 0,@range" is SQLite's offset-and-count form: skip nothing and take at most range
        // rows, ordered by LevelId. For example, minLevelid 5 and range 3 over levels 4, 5, 6, 8
        // and 9 return the rows for 5, 6 and 8, because the limit counts rows, not consecutive
        // ids. A range of 0 yields no rows and therefore null.
        DataSet ds = SqliteHelper.ExecuteDataSet(connection, tablename, "LevelSelectFood", "where LevelId>=@minLevelid order by LevelId limit 0,@range", CommandType.Text, sp);

        if (!isNull(ds))
        {
            return JsonMapper.ToObject<List<LevelSelectFood>>(SqliteHelper.DataTableToJson(ds.Tables[0]));
        }
        return null;
    }
    /// <summary>
    /// 根据FoodId获取食物信息
    /// </summary>
    /// <param name="foodid"></param>
    /// <returns></returns>
    public FoodInfo GetFoodInfoByFoodId(int foodid)
    {
        SqliteParameter[] sp = new SqliteParameter[] { new SqliteParameter("@foodid", DbType.Int32) };
        sp[0].Value = foodid;
        string[] tablename = new string[] { "FoodId", "CuisineId", "FoodName", "CookDifficulty", "ImgName", "FoodDetailed", "CookTime", "CookPrice", "CookGrowthValue" };
        DataSet ds = SqliteHelper.ExecuteDataSet(connection, tablename, "FoodInfo", "where FoodId=@foodid", CommandType.Text, sp);

        if (!isNull(ds))
        {
            // Only the first mapped FoodInfo is returned, so if FoodId values repeat in the table,
            // later rows are ignored.
            List<FoodInfo> foodInfoAll = JsonMapper.ToObject<List<FoodInfo>>(SqliteHelper.DataTableToJson(ds.Tables[0]));
            if (foodInfoAll!=null && foodInfoAll.Count > 0)
            {
                return foodInfoAll[0];
            }
        }
        return null;
    }
    /// <summary>
    /// Looks up one turret by TurretId and returns its first matching row, or null. The same
    /// eighteen-column list is repeated in every TurretInfo query in this class, so a column change
    /// must be made in each copy.
    /// </summary>
    public TurretInfo GetTurretInfoByTurretId(int turretid)
    {
        SqliteParameter[] sp = new SqliteParameter[] { new SqliteParameter("@turretid", DbType.Int32) };
        sp[0].Value = turretid;
        string[] tablename = new string[] { "TurretId", "TurretName", "TurretNameCN", "TurretDetailed", "NeedGrowthValue", "TurretIconName", "Damage", "Speed", "IsFoodStrengthen", "IsDiamondStrengthen", "StrengthenNeedDiamond", "StrengthenNeedStar", "StrengthenNeedEmpirical", "StrengthenEffectExplain", "StrengthenDamage", "StrengthenSpeed", "IsGrowthValueUnLock", "UnLockNeedDiamond" };
        DataSet ds = SqliteHelper.ExecuteDataSet(connection, tablename, "TurretInfo", "where TurretId=@turretid", CommandType.Text, sp);

        if (!isNull(ds))
        {
            List<TurretInfo> retList = JsonMapper.ToObject<List<TurretInfo>>(SqliteHelper.DataTableToJson(ds.Tables[0]));
            if (retList != null && retList.Count > 0)
            {
                return retList[0];
            }
        }
        return null;
    }
    /// <summary>
    /// 根据关卡ID获取关卡炮塔
    /// </summary>
    /// <param name="levelid"></param>
    /// <returns></returns>
    public List<LevelTurret> GetLevelTurretByLevelId(int levelid)
    {
        SqliteParameter[] sp = new SqliteParameter[] { new SqliteParameter("@levelid", DbType.Int32) };
        sp[0].Value = levelid;
        string[] tablename = new string[] { "LevelId", "TurretId"};
        // Returns every LevelTurret row for the level. A level with no turrets gives null, not an
        // empty list.
        DataSet ds = SqliteHelper.ExecuteDataSet(connection, tablename, "LevelTurret", "where LevelId=@levelid", CommandType.Text, sp);

        if (!isNull(ds))
        {
            return JsonMapper.ToObject<List<LevelTurret>>(SqliteHelper.DataTableToJson(ds.Tables[0]));
        }
        return null;
    }
    /// <summary>
    /// 根据怪物MonsterID获得MonsterInfo信息
    /// </summary>
    /// <param name="monsterid"></param>
    /// <returns></returns>
    public MonsterInfo GetMonsterInfoByMonsterId(int monsterid)
    {
        SqliteParameter[] sp = new SqliteParameter[] { new SqliteParameter("@monsterid", DbType.Int32) };
        sp[0].Value = monsterid;
        string[] tablename = new string[] { "MonsterId", "MonsterName", "MonsterDetailed", "SpawnWeight" };
        // Returns the first MonsterInfo row with this id, or null when the id is absent.
        DataSet ds = SqliteHelper.ExecuteDataSet(connection, tablename, "MonsterInfo", "where MonsterId=@monsterid", CommandType.Text, sp);

        if (!isNull(ds))
        {
            List<MonsterInfo> retList = JsonMapper.ToObject<List<MonsterInfo>>(SqliteHelper.DataTableToJson(ds.Tables[0]));
            if (retList != null && retList.Count > 0)
            {
                return retList[0];
            }
        }
        return null;
    }
    /// <summary>
    /// 获取食物信息列表
    /// </summary>
    /// <returns></returns>
    public List<FoodInfo> GetFoodInfoAll()
    {
        string[] tablename = new string[] { "FoodId", "CuisineId", "FoodName", "CookDifficulty", "ImgName", "FoodDetailed", "CookTime", "CookPrice", "CookGrowthValue" };
        // An empty condition and a null parameter array select every FoodInfo row, with no filter
        // and no order.
        DataSet ds = SqliteHelper.ExecuteDataSet(connection, tablename, "FoodInfo", string.Empty, CommandType.Text, null);

        if (!isNull(ds))
        {
            return JsonMapper.ToObject<List<FoodInfo>>(SqliteHelper.DataTableToJson(ds.Tables[0]));
        }
        return null;
    }
    /// <summary>
    /// 获取菜系列表
    /// </summary>
    /// <returns></returns>
    public List<Cuisine> GetCuisineAll()
    {
        string[] tablename = new string[] { "CuisineId", "CuisineName", "CuisineDetailed" };
        // Selects every Cuisine row without filter or order; an empty table gives null.
        DataSet ds = SqliteHelper.ExecuteDataSet(connection, tablename, "Cuisine", string.Empty, CommandType.Text, null);

        if (!isNull(ds))
        {
            return JsonMapper.ToObject<List<Cuisine>>(SqliteHelper.DataTableToJson(ds.Tables[0]));
        }
        return null;
    }
    /// <summary>
    /// 获取物料信息列表
    /// </summary>
    /// <returns></returns>
    public List<MaterialInfo> GetMaterialInfoAll()
    {
        string[] tablename = new string[] { "MaterialId", "MaterialName", "MaterialTypeId", "Price", "ImgName", "MaterialDetailed", "MaterialLevelId", "DropProbability" };
        // Selects every MaterialInfo row without filter or order; an empty table gives null.
        DataSet ds = SqliteHelper.ExecuteDataSet(connection, tablename, "MaterialInfo", string.Empty, CommandType.Text, null);

        if (!isNull(ds))
        {
            return JsonMapper.ToObject<List<MaterialInfo>>(SqliteHelper.DataTableToJson(ds.Tables[0]));
        }
        return null;
    }

    /// <summary>
    /// Returns one material together with the MaterialTypeName of its type, taken from the
    /// MaterialType table through the join below.
    /// </summary>
    public MaterialInfo GetMaterialInfoByID(int materialid)
    {
        SqliteParameter[] sp = new SqliteParameter[] { new SqliteParameter("@materialid", DbType.Int32) };
		sp[0].Value = materialid;
		// MaterialTypeId is qualified with its table because both joined tables have that column,
		// and SQLite rejects an unqualified name that two tables share.
		string[] tablename = new string[] { "MaterialId", "MaterialName", "MaterialInfo.MaterialTypeId", "Price", "ImgName", "MaterialDetailed", "MaterialLevelId", "DropProbability", "MaterialTypeName" };//关联查询，根据“Materiaid”和“MaterialTypeId”查询物料信息和其对应物料类型的名称
		// The join is written as a plain where condition, so it acts as an inner join. A material
		// whose MaterialTypeId has no MaterialType row is not returned at all, and the method
		// gives null.
		DataSet ds = SqliteHelper.ExecuteDataSet(connection, tablename, "MaterialInfo,MaterialType", "where MaterialInfo.MaterialId=@materialid and MaterialInfo.MaterialTypeId=MaterialType.MaterialTypeId", CommandType.Text, sp);
		
		if (!isNull(ds))
		{
			List<MaterialInfo> materialInfoAll = JsonMapper.ToObject<List<MaterialInfo>>(SqliteHelper.DataTableToJson(ds.Tables[0]));
			if (materialInfoAll != null && materialInfoAll.Count>0)
			{
				return materialInfoAll[0];
			}
		}
		return null;
	}
	/// <summary>
	/// 获取指定关卡的炮台放置列表
	/// </summary>
	/// <returns></returns>
	public List<LevelDefaultTurret> GetLevelDefaultTurretByLevelId(int levelid)
	{
		SqliteParameter[] sp = new SqliteParameter[] { new SqliteParameter("@levelid", DbType.Int32) };
		sp[0].Value = levelid;
		string[] tablename = new string[] { "LevelDefaultTurretID","LevelId","TurretId","BuildPlatformId","TurretLevel"};
		// Returns every LevelDefaultTurret row for the level, in SQLite's order, or null if the
		// level has none.
		DataSet ds = SqliteHelper.ExecuteDataSet(connection, tablename, "LevelDefaultTurret", "where LevelId=@levelid", CommandType.Text, sp);

		if (!isNull(ds))
		{
			return JsonMapper.ToObject<List<LevelDefaultTurret>>(SqliteHelper.DataTableToJson(ds.Tables[0]));
		}
		return null;
	}

    /// <summary>
    /// 获取布景表通过关卡id
    /// </summary>
    /// <param name="levelid"></param>
    /// <returns></returns>
    public List<LevelArchitecture> GetLevelArchitectureByLevelID(int levelid)
    {
        SqliteParameter[] sp = new SqliteParameter[] { new SqliteParameter("@levelid", DbType.Int32) };
        sp[0].Value = levelid;
        string[] tablename = new string[] { "LevelId", "ArchitectureName", "Coordinate", "BuildPlatformID", "Direction", "HP" };
        // Returns every LevelArchitecture row for the level, or null when the level defines none.
        DataSet ds = SqliteHelper.ExecuteDataSet(connection, tablename, "LevelArchitecture", "where LevelId=@levelid", CommandType.Text, sp);

        if (!isNull(ds))
        {
            return JsonMapper.ToObject<List<LevelArchitecture>>(SqliteHelper.DataTableToJson(ds.Tables[0]));
        }
        return null;
    }


    /// <summary>
    /// 根据FoodId获取物料价格及数量
    /// </summary>
    /// <param name="foodid"></param>
    /// <returns></returns>
    public List<FoodMaterialContent> GetFoodMaterialContentByFoodId(int foodid)
    {
        SqliteParameter[] sp = new SqliteParameter[] { new SqliteParameter("@foodid", DbType.Int32) };
        sp[0].Value = foodid;
        string[] tablename = new string[] { "FoodMaterialContentId", "FoodId", "MaterialId", "Quantity" };
        // Returns all FoodMaterialContent rows for one food, one row per material it uses, or null
        // when the food has none.
        DataSet ds = SqliteHelper.ExecuteDataSet(connection, tablename, "FoodMaterialContent", "where FoodId=@foodid", CommandType.Text, sp);

        if (!isNull(ds))
        {
            return JsonMapper.ToObject<List<FoodMaterialContent>>(SqliteHelper.DataTableToJson(ds.Tables[0]));
        }
        return null;
    }
    public LevelInfo GetLevelInfoByID(int id)
    {
		// This query builds its parameter differently from most others: the id is passed straight
		// to the SqliteParameter constructor instead of being set through Value afterwards.
		string[] tablename = new string[] { "LevelId", "LevelDetailed", "TotalWave","MaterialLevelId","DefaultEnergy","LevelMapType","LevelType" ,"audioClipName"};
		string condition = "where LevelId = @LevelId";

		SqliteParameter[] parameters=new SqliteParameter[] { 
			new SqliteParameter("@LevelId",id),
		};
		DataSet ds = SqliteHelper.ExecuteDataSet(connection, tablename, "LevelInfo", condition, CommandType.Text, parameters);
		if (!isNull(ds))
		{
			// isNull has already ensured the table holds at least one row, and the first mapped
			// LevelInfo is returned directly.
			return JsonMapper.ToObject<List<LevelInfo>>(SqliteHelper.DataTableToJson(ds.Tables[0]))[0];
		}
		return null;
	}
    public List<MaterialInfo> GetMaterialInfoByMaterialLevelId(int materialLevelId)
    {
        SqliteParameter[] sp = new SqliteParameter[] { new SqliteParameter("@materialLevelId", DbType.Int32) };
        sp[0].Value = materialLevelId;
        string[] tablename = new string[] { "MaterialId", "MaterialName", "MaterialTypeId", "Price", "ImgName", "MaterialDetailed", "MaterialLevelId", "DropProbability" };
        // Returns every material whose MaterialLevelId equals the argument, or null when none
        // match.
        DataSet ds = SqliteHelper.ExecuteDataSet(connection, tablename, "MaterialInfo", "where MaterialLevelId=@materialLevelId", CommandType.Text, sp);

        if (!isNull(ds))
        {
            return JsonMapper.ToObject<List<MaterialInfo>>(SqliteHelper.DataTableToJson(ds.Tables[0]));
        }
        return null;
    }
    public List<MaterialInfo> GetMaterialInfoByMaterialTypeId(int materialtypeId)
    {
        SqliteParameter[] sp = new SqliteParameter[] { new SqliteParameter("@materialtypeId", DbType.Int32) };
        sp[0].Value = materialtypeId;
        string[] tablename = new string[] { "MaterialId", "MaterialName", "MaterialTypeId", "Price", "ImgName", "MaterialDetailed", "MaterialLevelId", "DropProbability" };
        // Returns every material of the given MaterialTypeId, or null when the type has none.
        DataSet ds = SqliteHelper.ExecuteDataSet(connection, tablename, "MaterialInfo", "where MaterialTypeId=@materialtypeId", CommandType.Text, sp);

        if (!isNull(ds))
        {
            return JsonMapper.ToObject<List<MaterialInfo>>(SqliteHelper.DataTableToJson(ds.Tables[0]));
        }
        return null;
    }
    public MaterialLevelInfo GetMaterialLevelInfoByLevelId(int levelid)
    {
        SqliteParameter[] sp = new SqliteParameter[] { new SqliteParameter("@levelid", DbType.Int32) };
        sp[0].Value = levelid;
        string[] tablename = new string[] { "MaterialLeveId", "LevelName", "MinDropProbability", "MaxDropProbability" };
        // The argument filters the MaterialLeveId column, spelled the same way in the column list,
        // and only the first matching row is returned.
        DataSet ds = SqliteHelper.ExecuteDataSet(connection, tablename, "MaterialLevelInfo", "where MaterialLeveId=@levelid", CommandType.Text, sp);
        if (!isNull(ds))
        {
            List<MaterialLevelInfo> retList = JsonMapper.ToObject<List<MaterialLevelInfo>>(SqliteHelper.DataTableToJson(ds.Tables[0]));
            if (retList != null && retList.Count > 0)
            {
                return retList[0];
            }
        }
        return null;
    }

    public MaterialType GetMaterialTypeByMaterialTypeId(int typeId)
    {
        SqliteParameter[] sp = new SqliteParameter[] { new SqliteParameter("@typeId", DbType.Int32) };
        sp[0].Value = typeId;
        string[] tablename = new string[] { "MaterialTypeId", "MaterialTypeName","SeedConsumeEnergy", "SeedHarvestingEnergy", "SeedNursingNumber", "SeedNursingEnergy", "SeedNursingTime" };
        // Returns the first MaterialType row with this id, or null.
        DataSet ds = SqliteHelper.ExecuteDataSet(connection, tablename, "MaterialType", "where MaterialTypeId=@typeId", CommandType.Text, sp);
        if (!isNull(ds))
        {
            List<MaterialType> materialType = JsonMapper.ToObject<List<MaterialType>>(SqliteHelper.DataTableToJson(ds.Tables[0]));
            if (materialType != null && materialType.Count > 0)
            {
                return materialType[0];
            }
        }
        return null;
    }
    /// <summary>
    ///  获得物料类型列表
    /// </summary>
    /// <returns></returns>
    public List<MaterialType> GetMaterialTypeAll()
    {
        string[] tablename = new string[] { "MaterialTypeId", "MaterialTypeName","SeedConsumeEnergy", "SeedHarvestingEnergy", "SeedNursingNumber", "SeedNursingEnergy", "SeedNursingTime" };
        // Same columns as the single-type lookup above, but with no filter, so every type is
        // returned.
        DataSet ds = SqliteHelper.ExecuteDataSet(connection, tablename, "MaterialType", string.Empty, CommandType.Text, null);
        if (!isNull(ds))
        {
            return JsonMapper.ToObject<List<MaterialType>>(SqliteHelper.DataTableToJson(ds.Tables[0]));
        }
        return null;
    }

	/// <summary>
	/// 获取关卡怪物列表
	/// </summary>
	/// <returns></returns>
	public List<LevelMonster> GetLevelMonsterByLevelId(int levelid)
	{
		SqliteParameter[] sp = new SqliteParameter[] { new SqliteParameter("@levelid", DbType.Int32) };
		sp[0].Value = levelid;
		// All rows for every wave of the level come back together in one list, in SQLite's order,
		// since no order by clause is given.
		string[] tablename = new string[] { "LevelMonsterId", "LevelId", "WaveNum", "MonsterId", "Quantity", "MonsterSpeed", "Interval", "MonsterHP", "overrideScale","IsBossWave","Energy" ,"PathNum"};
		DataSet ds = SqliteHelper.ExecuteDataSet(connection, tablename, "LevelMonster", "where LevelId=@levelid ", CommandType.Text, sp);

		if (!isNull(ds))
		{
			return JsonMapper.ToObject<List<LevelMonster>>(SqliteHelper.DataTableToJson(ds.Tables[0]));
		}
		return null;
	}

	/// <summary>
	/// 获取不大于指定生长值的已解锁炮塔
	/// </summary>
	/// <param name="growthvalue"></param>
	/// <returns></returns>
	public List<TurretInfo> GetAvailableTurretByGrowthValue(int growthvalue)
	{
		SqliteParameter[] sp = new SqliteParameter[] { new SqliteParameter("@growthvalue", DbType.Int32) };
		sp[0].Value = growthvalue;
		string[] tablename = new string[] { "TurretId", "TurretName", "TurretNameCN", "TurretDetailed", "NeedGrowthValue", "TurretIconName", "Damage", "Speed", "IsFoodStrengthen", "IsDiamondStrengthen", "StrengthenNeedDiamond", "StrengthenNeedStar", "StrengthenNeedEmpirical", "StrengthenEffectExplain", "StrengthenDamage", "StrengthenSpeed","IsGrowthValueUnLock","UnLockNeedDiamond" };
		// Only turrets with IsGrowthValueUnLock=1 are included, so a turret unlocked another way
		// is excluded even when its NeedGrowthValue is met. With needs of 0, 100 and 250 and
		// growthvalue 180, the turrets needing 0 and 100 are returned.
		DataSet ds = SqliteHelper.ExecuteDataSet(connection, tablename, "TurretInfo", "where NeedGrowthValue<=@growthvalue and IsGrowthValueUnLock=1", CommandType.Text, sp);

		if (!isNull(ds))
		{
			return JsonMapper.ToObject<List<TurretInfo>>(SqliteHelper.DataTableToJson(ds.Tables[0]));
		}
		return null;
	}

	/// <summary>
	/// 获取不大于指定生长值的、所需生长值最大的一个炮塔
	/// </summary>
	/// <param name="growthvalue"></param>
	/// <returns></returns>
	public TurretInfo GetMinTurretInfoByGrowthValue(int growthvalue)
	{
		SqliteParameter[] sp = new SqliteParameter[] { new SqliteParameter("@growthvalue", DbType.Int32) };
		sp[0].Value = growthvalue;
		string[] tablename = new string[] { "TurretId", "TurretName", "TurretNameCN", "TurretDetailed", "NeedGrowthValue", "TurretIconName", "Damage", "Speed", "IsFoodStrengthen", "IsDiamondStrengthen", "StrengthenNeedDiamond", "StrengthenNeedStar", "StrengthenNeedEmpirical", "StrengthenEffectExplain", "StrengthenDamage", "StrengthenSpeed", "IsGrowthValueUnLock", "UnLockNeedDiamond" };
		// Sorting by NeedGrowthValue descending and taking one row picks the highest requirement
		// not above the value. With needs of 0, 100 and 250, growthvalue 180 gives the turret
		// needing 100, and a value below 0 gives null.
		DataSet ds = SqliteHelper.ExecuteDataSet(connection, tablename, "TurretInfo", "where NeedGrowthValue<=@growthvalue and IsGrowthValueUnLock=1 order by NeedGrowthValue desc limit 0,1", CommandType.Text, sp);

		if (!isNull(ds))
		{
			List<TurretInfo> turretInfoList = JsonMapper.ToObject<List<TurretInfo>>(SqliteHelper.DataTableToJson(ds.Tables[0]));
			if (turretInfoList != null && turretInfoList.Count > 0)
			{
				return turretInfoList[0];
			}
		}
		return null;
	}
	/// <summary>
	/// 获取大于指定生长值的、所需生长值最小的一个炮塔
	/// </summary>
	/// <param name="growthvalue"></param>
	/// <returns></returns>
	public TurretInfo GetMaxTurretInfoByGrowthValue(int growthvalue)
	{
		SqliteParameter[] sp = new SqliteParameter[] { new SqliteParameter("@growthvalue", DbType.Int32) };
		sp[0].Value = growthvalue;
		string[] tablename = new string[] { "TurretId", "TurretName", "TurretNameCN", "TurretDetailed", "NeedGrowthValue", "TurretIconName", "Damage", "Speed", "IsFoodStrengthen", "IsDiamondStrengthen", "StrengthenNeedDiamond", "StrengthenNeedStar", "StrengthenNeedEmpirical", "StrengthenEffectExplain", "StrengthenDamage", "StrengthenSpeed", "IsGrowthValueUnLock", "UnLockNeedDiamond" };
		// The comparison is strictly greater and the sort ascending, so this picks the next turret
		// still to unlock. With needs of 0, 100 and 250, a growthvalue of 180 gives 250, while 250
		// itself gives null because nothing lies above it.
		DataSet ds = SqliteHelper.ExecuteDataSet(connection, tablename, "TurretInfo", "where NeedGrowthValue>@growthvalue and IsGrowthValueUnLock=1 order by NeedGrowthValue limit 0,1", CommandType.Text, sp);

		if (!isNull(ds))
		{
			List<TurretInfo> turretInfoList = JsonMapper.ToObject<List<TurretInfo>>(SqliteHelper.DataTableToJson(ds.Tables[0]));
			if (turretInfoList != null && turretInfoList.Count > 0)
			{
				return turretInfoList[0];
			}
		}
		return null;
	}
	/// <summary>
	/// 获取不大于指定生长值的能力
	/// </summary>
	/// <param name="growthvalue"></param>
	/// <returns></returns>
	public List<AbilityInfo> GetAvailableAbilityByGrowthValue(int growthvalue)
	{
		SqliteParameter[] sp = new SqliteParameter[] { new SqliteParameter("@growthvalue", DbType.Int32) };
		sp[0].Value = growthvalue;
		string[] tablename = new string[] { "AbilityInfoId", "AbilityName", "AbilityNameCN", "AbilityDetailed", "NeedGrowthValue", "AbilityIconName","Diamond" };
		// Unlike the turret queries, there is no unlock-flag filter here; every ability whose
		// NeedGrowthValue is at most the argument is returned.
		DataSet ds = SqliteHelper.ExecuteDataSet(connection, tablename, "AbilityInfo", "where NeedGrowthValue<=@growthvalue", CommandType.Text, sp);

		if (!isNull(ds))
		{
			return JsonMapper.ToObject<List<AbilityInfo>>(SqliteHelper.DataTableToJson(ds.Tables[0]));
		}
		return null;
	}
	/// <summary>
	/// 获取指定关卡的奖励
	/// </summary>
	/// <param name="levelid"></param>
	/// <returns></returns>
	public List<LevelReward> GetLevelRewardByLevelId(int levelid)
	{
		SqliteParameter[] sp = new SqliteParameter[] { new SqliteParameter("@levelid", DbType.Int32) };
		sp[0].Value = levelid;
		string[] tablename = new string[] { "LevelRewardId", "LevelId", "MaterialId", "Quantity" };
		// Returns all LevelReward rows for the level, one per rewarded material, or null.
		DataSet ds = SqliteHelper.ExecuteDataSet(connection, tablename, "LevelReward", "where LevelId=@levelid", CommandType.Text, sp);

		if (!isNull(ds))
		{
			return JsonMapper.ToObject<List<LevelReward>>(SqliteHelper.DataTableToJson(ds.Tables[0]));
		}
		return null;
	}
	/// <summary>
	/// 获取LevelTask通过关卡ID
	/// </summary>
	/// <param name="levelid"></param>
	/// <returns></returns>
	public List<LevelTask> GetLevelTaskByLevelId(int levelid)
	{
		SqliteParameter[] sp = new SqliteParameter[] { new SqliteParameter("@levelid", DbType.Int32) };
		sp[0].Value = levelid;
		string[] tablename = new string[] { "LevelTaskId", "LevelId", "TaskTypeId", "TargerId", "TargerNumber","TargetResults" ,"TaskExplanation"};
		// Returns every LevelTask row for the level, or null when the level has no tasks.
		DataSet ds = SqliteHelper.ExecuteDataSet(connection, tablename, "LevelTask", "where LevelId=@levelid", CommandType.Text, sp);

		if (!isNull(ds))
		{
			return JsonMapper.ToObject<List<LevelTask>>(SqliteHelper.DataTableToJson(ds.Tables[0]));
		}
		return null;
	}

	/// <summary>
	/// 获取关卡说引导表
	/// </summary>
	/// <param name="levelid"></param>
	/// <returns></returns>
	public List<TutorialInfo> GetLevelTutorial(int levelid, string tutoriailType)
	{
		// Both conditions must match. The string parameter is declared with size 20, while the
		// level id is bound as Int32.
		SqliteParameter[] sp = new SqliteParameter[] { 
			new SqliteParameter("@levelid", DbType.Int32),
			new SqliteParameter("@tutoriailType", DbType.String,20)
		};
		sp[0].Value = levelid;
		sp[1].Value = tutoriailType; 
		string[] tablename = new string[] { "TutorialId", "LevelId", "Operation", "TagId", "TutoriailType", "TurretId" };
		DataSet ds = SqliteHelper.ExecuteDataSet(connection, tablename, "TutorialInfo", "where LevelId=@levelid AND TutoriailType=@tutoriailType", CommandType.Text, sp);

		if (!isNull(ds))
		{
			return JsonMapper.ToObject<List<TutorialInfo>>(SqliteHelper.DataTableToJson(ds.Tables[0]));
		}
		return null;
	}
    /// <summary>
    /// 获取指定筛选值范围的炮塔信息
    /// </summary>
    /// <param name="oldgrowthvalue"></param>
    /// <param name="newgrowthvalue"></param>
    /// <returns></returns>
    public List<TurretInfo> GetTurretInfoByNeedGrowthValue(int oldgrowthvalue,int newgrowthvalue)
    {
		SqliteParameter[] sp = new SqliteParameter[] { 
			new SqliteParameter("@oldgrowthvalue", DbType.Int32),
			new SqliteParameter("@newgrowthvalue", DbType.Int32)
		};
        sp[0].Value = oldgrowthvalue;
        sp[1].Value = newgrowthvalue;
		string[] tablename = new string[] { "TurretId", "TurretName", "TurretNameCN", "TurretDetailed", "NeedGrowthValue", "TurretIconName", "Damage", "Speed", "IsFoodStrengthen", "IsDiamondStrengthen", "StrengthenNeedDiamond", "StrengthenNeedStar", "StrengthenNeedEmpirical", "StrengthenEffectExplain", "StrengthenDamage", "StrengthenSpeed", "IsGrowthValueUnLock", "UnLockNeedDiamond" };
        // The range is half-open, strictly above old and at most new, ordered by NeedGrowthValue.
        // With needs of 100, 180, 250 and 300, old 100 and new 250 return 180 and 250. Equal old
        // and new values always return null.
        DataSet ds = SqliteHelper.ExecuteDataSet(connection, tablename, "TurretInfo", "where NeedGrowthValue>@oldgrowthvalue and NeedGrowthValue<=@newgrowthvalue and IsGrowthValueUnLock=1 order by NeedGrowthValue", CommandType.Text, sp);

        if (!isNull(ds))
        {
            return JsonMapper.ToObject<List<TurretInfo>>(SqliteHelper.DataTableToJson(ds.Tables[0]));
        }
        return null;
    }
    /// <summary>
    /// 根据炮塔生长值，返回指定炮塔信息
    /// </summary>
    /// <param name="newgrowthvalue"></param>
    /// <returns></returns>
    public TurretInfo GetTurretInfoBynewgrowthvalue(int newgrowthvalue)
    {
        SqliteParameter[] sp = new SqliteParameter[] {
            new SqliteParameter("@newgrowthvalue", DbType.Int32)
        };
        sp[0].Value = newgrowthvalue;
        string[] tablename = new string[] { "TurretId", "TurretName", "TurretNameCN", "TurretDetailed", "NeedGrowthValue", "TurretIconName", "Damage", "Speed", "IsFoodStrengthen", "IsDiamondStrengthen", "StrengthenNeedDiamond", "StrengthenNeedStar", "StrengthenNeedEmpirical", "StrengthenEffectExplain", "StrengthenDamage", "StrengthenSpeed", "IsGrowthValueUnLock", "UnLockNeedDiamond" };
        // This is an exact match on NeedGrowthValue among growth-unlocked turrets; when several
        // share the value, only the first mapped one is returned.
        DataSet ds = SqliteHelper.ExecuteDataSet(connection, tablename, "TurretInfo", "where NeedGrowthValue=@newgrowthvalue and IsGrowthValueUnLock=1", CommandType.Text, sp);

        if (!isNull(ds))
        {
            List<TurretInfo> retList=JsonMapper.ToObject<List<TurretInfo>>(SqliteHelper.DataTableToJson(ds.Tables[0]));
            if (retList != null && retList.Count > 0)
            {
                return retList[0];
            }
        }
        return null;
    }
    /// <summary>
    /// 获得全部的炮塔信息
    /// </summary>
    /// <returns></returns>
    public List<TurretInfo> GetTurretInfoAll()
    {
        string[] tablename = new string[] { "TurretId", "TurretName", "TurretNameCN", "TurretDetailed", "NeedGrowthValue", "TurretIconName", "Damage", "Speed", "IsFoodStrengthen", "IsDiamondStrengthen", "StrengthenNeedDiamond", "StrengthenNeedStar", "StrengthenNeedEmpirical", "StrengthenEffectExplain", "StrengthenDamage", "StrengthenSpeed", "IsGrowthValueUnLock", "UnLockNeedDiamond" };
        // The condition here is only an order clause, so turrets of both unlock kinds come back,
        // ascending by NeedGrowthValue.
        DataSet ds = SqliteHelper.ExecuteDataSet(connection, tablename, "TurretInfo", "order by NeedGrowthValue", CommandType.Text, null);

        if (!isNull(ds))
        {
            return JsonMapper.ToObject<List<TurretInfo>>(SqliteHelper.DataTableToJson(ds.Tables[0]));
        }
        return null;
    }
    /// <summary>
    /// 获得全部不通过生长值解锁的隐藏炮塔信息
    /// </summary>
    /// <returns></returns>
    public List<TurretInfo> GetHideTurretInfoAll()
    {
        string[] tablename = new string[] { "TurretId", "TurretName", "TurretNameCN", "TurretDetailed", "NeedGrowthValue", "TurretIconName", "Damage", "Speed", "IsFoodStrengthen", "IsDiamondStrengthen", "StrengthenNeedDiamond", "StrengthenNeedStar", "StrengthenNeedEmpirical", "StrengthenEffectExplain", "StrengthenDamage", "StrengthenSpeed", "IsGrowthValueUnLock", "UnLockNeedDiamond" };
        // This selects the turrets left out by the growth-value queries above, those with
        // IsGrowthValueUnLock=0, ascending by NeedGrowthValue.
        DataSet ds = SqliteHelper.ExecuteDataSet(connection, tablename, "TurretInfo", "where IsGrowthValueUnLock=0 order by NeedGrowthValue", CommandType.Text, null);

        if (!isNull(ds))
        {
            return JsonMapper.ToObject<List<TurretInfo>>(SqliteHelper.DataTableToJson(ds.Tables[0]));
        }
        return null;
    }

    /// <summary>
    /// 获得兑换表
    /// </summary>
    /// <returns></returns>
    public List<ShopItemExchange> GetExchangeList()
    {
        string[] tablename = new string[] { "ShopItemExchangeId", "FromShopItemId", "ToShopItemId", "FromNum", "IOSFromNum", "ToNum", "FromShopItemName", "ToShopItemName", "IAPname","AndroidNumber", "PayCode", "CDMAIAP"};
        // The condition is a complete SELECT statement, handed to the ExecuteDataSet overload that
        // takes no separate table name. Each exchange is left-joined to shopitem twice, the second
        // time under the alias s, so FromShopItemName and ToShopItemName come from the two ends of
        // the exchange. Left joins keep an exchange whose item id has no shopitem row, with that
        // name column null.
        string condition = "select shopitemexchange.[ShopItemExchangeId], shopitemexchange.[FromShopItemId], shopitemexchange.[ToShopItemId], shopitemexchange.[FromNum], "
                         + "shopitemexchange.[IOSFromNum],shopitemexchange.[ToNum], shopitem.[ShopItemName] as FromShopItemName, s.[ShopItemName] as ToShopItemName, "
                         + "shopitemexchange.IAPname, shopitemexchange.AndroidNumber, shopitemexchange.PayCode, shopitemexchange.CDMAIAP "
                         + "from shopitemexchange "
                         + "left join shopitem on shopitemexchange.FromShopItemId=shopitem.[ShopItemId] "
                         + "left join shopitem as s on shopitemexchange.ToShopItemId=s.[ShopItemId]";
        DataSet ds = SqliteHelper.ExecuteDataSet(connection, tablename, condition, CommandType.Text, null);

        if (!isNull(ds))
        {
            return JsonMapper.ToObject<List<ShopItemExchange>>(SqliteHelper.DataTableToJson(ds.Tables[0]));
        }
        return null;
    }

	/// <summary>
	/// 获得能力信息表全部信息
	/// </summary>
	/// <returns></returns>
	public List<AbilityInfo> GetAllAbilityInfo()
	{
		string[] tablename = new string[] { "AbilityInfoId", "AbilityName", "AbilityNameCN", "AbilityDetailed", "NeedGrowthValue", "AbilityIconName", "Diamond" };
		// Selects every AbilityInfo row, with no filter and no order.
		DataSet ds = SqliteHelper.ExecuteDataSet(connection, tablename, "AbilityInfo", string.Empty, CommandType.Text, null);

		if (!isNull(ds))
		{
			return JsonMapper.ToObject<List<AbilityInfo>>(SqliteHelper.DataTableToJson(ds.Tables[0]));
		}
		return null;
	}
    /// <summary>
    /// 获取能力信息表全部信息通过id
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
	public AbilityInfo GetAbilityInfoById(int id)
	{
		SqliteParameter[] sp = new SqliteParameter[] { 
			new SqliteParameter("@id", DbType.Int32),
		};
		sp[0].Value = id;

		string[] tablename = new string[] { "AbilityInfoId", "AbilityName", "AbilityNameCN", "AbilityDetailed", "NeedGrowthValue", "AbilityIconName", "Diamond" };
		// Returns the first AbilityInfo row with this AbilityInfoId, or null.
		DataSet ds = SqliteHelper.ExecuteDataSet(connection, tablename, "AbilityInfo","where AbilityInfoId=@id", CommandType.Text,sp);

		if (!isNull(ds))
		{
            List<AbilityInfo> retList = JsonMapper.ToObject<List<AbilityInfo>>(SqliteHelper.DataTableToJson(ds.Tables[0]));
            if (retList != null && retList.Count > 0)
            {
                return retList[0];
            }
		}
		return null;
	}

    /// <summary>
    /// 获取LotteryInfo表内容通过类型
    /// </summary>
    /// <returns></returns>
    public List<LotteryInfo> GetLotteryInfoByType(int type)
    {
        SqliteParameter[] sp = new SqliteParameter[] { 
			new SqliteParameter("@type", DbType.Int32),
		};
        sp[0].Value = type;

        string[] tablename = new string[] { "LotteryInfoID", "LotteryType", "TargerId", "Quantity", "LotteryProbability", "LotteryDescription", "LotteryInterfaceType" };
        // The argument filters on LotteryInterfaceType, not on LotteryType, and rows are sorted
        // with the highest LotteryProbability first.
        DataSet ds = SqliteHelper.ExecuteDataSet(connection, tablename, "LotteryInfo", "where LotteryInterfaceType=@type order by LotteryProbability desc", CommandType.Text, sp);

        if (!isNull(ds))
        {
            return JsonMapper.ToObject<List<LotteryInfo>>(SqliteHelper.DataTableToJson(ds.Tables[0]));
        }
        return null;

    }

    /// <summary>
    /// 获取某个关卡的特殊土地
    /// </summary>
    /// <param name="levelid"></param>
    /// <returns></returns>
    public SeedLandInfo GetSeedLandInfoByLevelId(int levelid)
    {
        SqliteParameter[] sp = new SqliteParameter[] { new SqliteParameter("@levelid", DbType.Int32) };
        sp[0].Value = levelid;
        string[] tablename = new string[] { "ID", "UnlockLevelId", "UnlockDiamondQuantity" };
        // Picks the land with the highest UnlockLevelId not above the level. With unlock levels of
        // 3, 7 and 12, level 9 gives the land unlocked at 7, and level 2 gives null.
        DataSet ds = SqliteHelper.ExecuteDataSet(connection, tablename, "SeedLandInfo", "where UnlockLevelId<=@levelid order by UnlockLevelId desc limit 0,1", CommandType.Text, sp);

        if (!isNull(ds))
        {
            List<SeedLandInfo> retList = JsonMapper.ToObject<List<SeedLandInfo>>(SqliteHelper.DataTableToJson(ds.Tables[0]));
            if (retList != null && retList.Count > 0)
            {
                return retList[0];
            }
        }
        return null;
    }

    /// <summary>
    /// 根据土地ID获取特殊土地
    /// </summary>
    /// <param name="landid"></param>
    /// <returns></returns>
    public SeedLandInfo GetSeedLandInfoByLandId(int landid)
    {
        SqliteParameter[] sp = new SqliteParameter[] { new SqliteParameter("@landid", DbType.Int32) };
        sp[0].Value = landid;
        string[] tablename = new string[] { "ID", "UnlockLevelId", "UnlockDiamondQuantity" };
        // Returns the SeedLandInfo row whose ID matches, or null.
        DataSet ds = SqliteHelper.ExecuteDataSet(connection, tablename, "SeedLandInfo", "where ID=@landid", CommandType.Text, sp);

        if (!isNull(ds))
        {
            List<SeedLandInfo> retList = JsonMapper.ToObject<List<SeedLandInfo>>(SqliteHelper.DataTableToJson(ds.Tables[0]));
            if (retList != null && retList.Count > 0)
            {
                return retList[0];
            }
        }
        return null;
    }

    /// <summary>
    /// 获取所有特殊土地
    /// </summary>
    /// <returns></returns>
    public List<SeedLandInfo> GetAllSeedLandInfo()
    {
        string[] tablename = new string[] { "ID", "UnlockLevelId", "UnlockDiamondQuantity" };
        // Returns every SeedLandInfo row with no filter or order, or null for an empty table.
        DataSet ds = SqliteHelper.ExecuteDataSet(connection, tablename, "SeedLandInfo",string.Empty, CommandType.Text, null);

        if (!isNull(ds))
        {
            return JsonMapper.ToObject<List<SeedLandInfo>>(SqliteHelper.DataTableToJson(ds.Tables[0]));
        }
        return null;
    }
    /// <summary>
    /// 获取在指定生长值范围内解锁的魔障兽
    /// </summary>
    /// <param name="oldgrowthvalue"></param>
    /// <param name="newgrowthvalue"></param>
    /// <returns></returns>
    public ChowHoundInfo GetChowHoundInfoByGrowthValue(int oldgrowthvalue, int newgrowthvalue)
    {
        SqliteParameter[] sp = new SqliteParameter[] { 
            new SqliteParameter("@oldgrowthvalue", DbType.Int32),
            new SqliteParameter("@newgrowthvalue", DbType.Int32)
        };
        sp[0].Value = oldgrowthvalue;
        sp[1].Value = newgrowthvalue;
        string[] tablename = new string[] { "ChowHoundInfoId", "ChowHoundName", "IconName", "AnimationName", "ChowHoundExplain", "SkillName", "SkillIconName", "SkillExplain", "UnLockGrowthValue", "UnLockDiamond", "IsGrowthValueUnLock" };
        // The window is the same half-open range as the turret range query: above old, at most
        // new, growth-unlocked only. With no order by clause, when several match, which one limit
        // 0,1 keeps is left to SQLite.
        DataSet ds = SqliteHelper.ExecuteDataSet(connection, tablename, "ChowHoundInfo", "where UnLockGrowthValue>@oldgrowthvalue and UnLockGrowthValue<=@newgrowthvalue and IsGrowthValueUnLock=1 limit 0,1", CommandType.Text, sp);

        if (!isNull(ds))
        {
            List<ChowHoundInfo> retList = JsonMapper.ToObject<List<ChowHoundInfo>>(SqliteHelper.DataTableToJson(ds.Tables[0]));
            if (retList != null && retList.Count > 0)
            {
                return retList[0];
            }
        }
        return null;

    }
    /// <summary>
    /// 获取所有魔障兽
    /// </summary>
    /// <returns></returns>
    public List<ChowHoundInfo> GetAllChowHoundInfo()
    {
        string[] tablename = new string[] { "ChowHoundInfoId", "ChowHoundName", "IconName", "AnimationName", "ChowHoundExplain", "SkillName", "SkillIconName", "SkillExplain", "UnLockGrowthValue", "UnLockDiamond", "IsGrowthValueUnLock" };
        // Returns every ChowHoundInfo row, whatever its unlock flag, or null for an empty table.
        DataSet ds = SqliteHelper.ExecuteDataSet(connection, tablename, "ChowHoundInfo",string.Empty, CommandType.Text,null);

        if (!isNull(ds))
        {
            return JsonMapper.ToObject<List<ChowHoundInfo>>(SqliteHelper.DataTableToJson(ds.Tables[0]));
        }
        return null;

    }

    /// <summary>
    /// 通过关卡获取传送阵信息
    /// </summary>
    /// <param name="levelid"></param>
    /// <returns></returns>
    public LevelTeleporter GetLevelTeleporterByLevelID(int levelid)
    {
        SqliteParameter[] sp = new SqliteParameter[] { 
			new SqliteParameter("@levelid", DbType.Int32)
		};
        sp[0].Value = levelid;
        string[] tablename = new string[] { "LevelTeleporterID", "LevelId", "TeleporterHP"};
        // Returns the first LevelTeleporter row for the level, or null when the level has none.
        DataSet ds = SqliteHelper.ExecuteDataSet(connection, tablename, "LevelTeleporter", "where LevelId=@levelid", CommandType.Text, sp);

        if (!isNull(ds))
        {
            List<LevelTeleporter> retList = JsonMapper.ToObject<List<LevelTeleporter>>(SqliteHelper.DataTableToJson(ds.Tables[0]));
            if (retList != null && retList.Count > 0)
            {
                return retList[0];
            }
        }
        return null;
    }

    /// <summary>
    /// 根据兑换号，奖励数量
    /// </summary>
    /// <param name="iapnum"></param>
    /// <returns></returns>
    public List<IOSIAPInfo> GetIOSIAPInfoByIAPNum(string iapnum)
    {
        SqliteParameter[] sp = new SqliteParameter[] { 
			new SqliteParameter("@iapnum", DbType.String, 30)
		};
        sp[0].Value = iapnum;
        string[] tablename = new string[] { "InfoId", "IAPNum", "IAPType", "ProductType", "ProductID","ProductQuantity","ProductGiveQuantity"};
        // The string parameter is declared with size 30. Every row sharing the IAPNum is returned,
        // which is why this gives a list rather than one record.
        DataSet ds = SqliteHelper.ExecuteDataSet(connection, tablename, "IOSIAPInfo", "where IAPNum=@iapnum", CommandType.Text, sp);

        if (!isNull(ds))
        {
            return JsonMapper.ToObject<List<IOSIAPInfo>>(SqliteHelper.DataTableToJson(ds.Tables[0]));
        }
        return null;
    }
}
