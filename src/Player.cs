/*
 * Stores the player's save data in PlayerPrefs, passing every value through EncryptDES as Base64
 * text and reading it back through DecryptDES before parsing. Scalars such as gold, diamonds,
 * growth value, levels, flags and volumes live under their own keys. Per-id collections are kept
 * as one JSON list of PlayerPrefsDataValue per PlayerDataType, serialized with LitJson. The gold,
 * growth value, diamond and IntDataIncrement setters take a change rather than a total and clamp
 * the result at zero, while the flag, menu, version and volume setters overwrite. DecryptDES
 * returns its input when it fails, so plain defaults such as "0" parse directly.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using System.IO;
using LitJson;

public class Player
{
    /// <summary>
    /// Used as the DES initialization vector by both EncryptDES and DecryptDES. Both must use the
    /// same bytes, or values that are already saved cannot be read back.
    /// </summary>
    private byte[] Keys = { 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08 };
    /// <summary>
    /// EncryptDES uses the first 8 characters and DecryptDES uses the whole string, each as UTF-8
    /// bytes. If this changes, saved values stop decrypting, come back as Base64 text and are
    /// rejected by int.Parse and float.Parse.
    /// </summary>
    private string keyss = "CHANGEME";

    public float GetVersion()
    {
        float version = 0;

        if (PlayerPrefs.HasKey("Version"))
        {
            // A missing key gives 0. Otherwise the stored text must parse as a float, as
            // SetVersion writes it.
            version = float.Parse(DecryptDES(PlayerPrefs.GetString("Version")));
        }

        return version;
    }

    public void SetVersion(float version)
    {
        PlayerPrefs.SetString("Version", EncryptDES(version.ToString()));
    }

    //数据初始化
    public void InitPlayerResource()
    {
        //金钱
        //玩家升级经验值
        //初始化材料
        //升级等级


        Debug.Log("数据初始化");

        // Gold, growth value and the three materials go through additive setters, so each call
        // adds these amounts again. The last level only ever rises, and the land and ChowHound
        // entries are overwritten.
        this.SetPlayerGrowthValue(20);
        this.SetPlayerGold(300);
        this.SetPlayerData(PlayerDataType.Material, 1, 2);//初始化2张A4纸
        this.SetPlayerData(PlayerDataType.Material, 16, 3);//初始化 3个投石车图纸
        this.SetPlayerData(PlayerDataType.Material, 25, 1);//初始化 1个随机图纸卡牌
        this.SetPlayerLastLevel(1);

        // Writes 0 with isSummation false for land ids 1 to 6. A new key is inserted at index 0,
        // so a fresh list ends up ordered 6 down to 1. If an id already exists, writing 0 removes
        // its entry.
        for (int i = 1; i <= 6; i++)//初始化草地解锁状态
        {
            Global.Player.SetPlayerData(PlayerDataType.LandUnLock, i, 0, false);
        }

        //串串香解锁
        Global.Player.SetPlayerData(PlayerDataType.ChowHoundUnLock, 1, 1, false);
    }
    /// <summary>
    /// 更新最后通关关卡
    /// </summary>
    /// <param name="levelid"></param>
    public void SetPlayerLastLevel(int levelid)
    {
        // Only raises the stored level. With 12 saved, passing 9 leaves 12 and passing 15 stores
        // 15; with nothing saved, any value is stored.
        if (PlayerPrefs.HasKey("LastLevel"))
        {
            int lastLevel = int.Parse(DecryptDES(PlayerPrefs.GetString("LastLevel", "0")));
            if (levelid > lastLevel)
            {
                PlayerPrefs.SetString("LastLevel", EncryptDES(levelid.ToString()));
            }
        }
        else
        {
            PlayerPrefs.SetString("LastLevel", EncryptDES(levelid.ToString()));
        }
    }
    /// <summary>
    /// 获取最后通关关卡（经济系统有限）
    /// </summary>
    /// <returns></returns>
    public int GetPlayerLastLevel()
    {
        // Caps the result at 50: a stored 57 reads as 50 here but as 57 through
        // GetPlayerLastLevel2. A missing key gives "0", which is not valid Base64, so DecryptDES
        // returns it unchanged and it parses to 0.
        int levelid = int.Parse(DecryptDES(PlayerPrefs.GetString("LastLevel", "0")));
        if (levelid > 50)//目前最大50级
        {
            return 50;
        }
        return levelid;
    }
    /// <summary>
    /// 获取最后通关关卡
    /// </summary>
    /// <returns></returns>
    public int GetPlayerLastLevel2()
    {
        return int.Parse(DecryptDES(PlayerPrefs.GetString("LastLevel", "0")));
    }
    /// <summary>
    /// 更新数据库版本
    /// </summary>
    public void UpdateDBversion()
    {
        // Writes Global.DB_version only when it differs from the saved value. After this call,
        // WellCoverDB returns false until Global.DB_version changes.
        int curr = GetDBversion();
        if (Global.DB_version != curr)
        {
            PlayerPrefs.SetString("db_version", EncryptDES(Global.DB_version.ToString()));
        }
    }
    /// <summary>
    /// 玩家本地数据库版本与平台数据库版本不一致时，覆盖
    /// </summary>
    public bool WellCoverDB()
    {       
        // True whenever the two versions differ, in either direction. This includes a first run,
        // where the saved version reads as 0, unless Global.DB_version is also 0.
        int curr = GetDBversion();
        if (Global.DB_version != curr)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 玩家本地数据库版本
    /// </summary>
    /// <returns></returns>
    public int GetDBversion()
    {
        return int.Parse(DecryptDES(PlayerPrefs.GetString("db_version", "0")));
    }
    /// <summary>
    /// 根据数据类型获取
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public List<PlayerPrefsDataValue> GetPlayerDataByType(PlayerDataType type)
    {
        List<PlayerPrefsDataValue> values = new List<PlayerPrefsDataValue>();
        // An absent key gives an empty list rather than null. The list is rebuilt from JSON on
        // every call, so edits to the returned objects are not saved.
        string str = DecryptDES(PlayerPrefs.GetString(type.ToString(), string.Empty));
        if (!string.IsNullOrEmpty(str))
        {
            values = JsonMapper.ToObject<List<PlayerPrefsDataValue>>(str);
        }

        return values;
    }
    /// <summary>
    /// 获取玩家数据数量
    /// </summary>
    /// <param name="type"></param>
    /// <param name="key"></param>
    /// <returns></returns>
    public int GetPlayerDataQuantityByKey(PlayerDataType type, int key)
    {
        List<PlayerPrefsDataValue> values = new List<PlayerPrefsDataValue>();
        string str = DecryptDES(PlayerPrefs.GetString(type.ToString(), string.Empty));
        if (!string.IsNullOrEmpty(str))
        {
            values = JsonMapper.ToObject<List<PlayerPrefsDataValue>>(str);
            // Uses the first entry with a matching KeyId. It returns 0 when the type has no saved
            // list or the key is not in it.
            var v = values.FirstOrDefault(item => { return item.KeyId == key; });
            if (v != null)
            {
                return v.Quantity;
            }
        }
        return 0;
    }
    /// <summary>
    /// 获取玩家金币
    /// </summary>
    /// <returns></returns>
    public int GetPlayerGold()
    {
        int gold = 0;

        if (PlayerPrefs.HasKey(PlayerDataType.Gold.ToString()))
        {
            // Without a Gold key, the result is 0.
            gold = int.Parse(DecryptDES(PlayerPrefs.GetString(PlayerDataType.Gold.ToString(), "0")));
        }

        return gold;
    }
    /// <summary>
    /// 设置玩家金币
    /// </summary>
    /// <param name="gold">金币数量</param>
    public void SetPlayerGold(int gold)
    {
        // Treats gold as a change, not a new total: with 100 saved, -150 gives -50, which is
        // clamped to 0. With no saved value, only a positive amount is written, so a first zero or
        // negative call leaves the key absent.
        if (PlayerPrefs.HasKey(PlayerDataType.Gold.ToString()))
        {
            int curr = this.GetPlayerGold();
            int sum = curr + gold;
            if (sum < 0)
            {
                sum = 0;
            }
            PlayerPrefs.SetString(PlayerDataType.Gold.ToString(), EncryptDES(sum.ToString()));
        }
        else if (gold > 0)
        {
            PlayerPrefs.SetString(PlayerDataType.Gold.ToString(), EncryptDES(gold.ToString()));
        }
    }
    /// <summary>
    /// 获取玩家成长值
    /// </summary>
    /// <returns></returns>
    public int GetPlayerGrowthValue()
    {
        int value = 0;

        if (PlayerPrefs.HasKey(PlayerDataType.GrowthValue.ToString()))
        {
            value = int.Parse(DecryptDES(PlayerPrefs.GetString(PlayerDataType.GrowthValue.ToString(), "0")));
        }

        return value;
    }
    /// <summary>
    /// 设置玩家成长值
    /// </summary>
    /// <param name="value">成长值</param>
    public void SetPlayerGrowthValue(int value)
    {
        // Same additive, clamp-at-zero rule as SetPlayerGold.
        if (PlayerPrefs.HasKey(PlayerDataType.GrowthValue.ToString()))
        {
            int curr = this.GetPlayerGrowthValue();
            int sum = curr + value;
            if (sum < 0)
            {
                sum = 0;
            }
            PlayerPrefs.SetString(PlayerDataType.GrowthValue.ToString(), EncryptDES(sum.ToString()));
        }
        else if (value > 0)
        {
            PlayerPrefs.SetString(PlayerDataType.GrowthValue.ToString(), EncryptDES(value.ToString()));
        }
    }
    /// <summary>
    /// 获取玩家新手礼包购买状态
    /// </summary>
    public bool GetIsBuyNoviceSpree()
    {
        bool isBuy = false;

        if (PlayerPrefs.HasKey(PlayerDataType.IsBuyNoviceSpree.ToString()))
        {
            int i = int.Parse(DecryptDES(PlayerPrefs.GetString(PlayerDataType.IsBuyNoviceSpree.ToString(), "0")));
            // Any non-zero stored number counts as bought; the setter only ever writes 1 or 0.
            isBuy = i == 0 ? false : true;
        }

        return isBuy;
    }
    /// <summary>
    /// 设置玩家新手礼包购买状态
    /// </summary>
    public void SetIsBuyNoviceSpree(bool isbuy)
    {
        int i = isbuy ? 1 : 0;
        PlayerPrefs.SetString(PlayerDataType.IsBuyNoviceSpree.ToString(), EncryptDES(i.ToString()));
    }
    /// <summary>
    /// 获取玩家特惠礼包购买状态
    /// </summary>
    public bool GetIsBuyPreferentialSpree()
    {
        bool isBuy = false;

        if (PlayerPrefs.HasKey(PlayerDataType.IsPreferentialSpree.ToString()))
        {
            // Same rule as GetIsBuyNoviceSpree: any non-zero value counts as true.
            int i = int.Parse(DecryptDES(PlayerPrefs.GetString(PlayerDataType.IsPreferentialSpree.ToString(), "0")));
            isBuy = i == 0 ? false : true;
        }

        return isBuy;
    }
    /// <summary>
    /// 设置玩家特惠状态
    /// </summary>
    public void SetIsBuyPreferentialSpree(bool isbuy)
    {
        int i = isbuy ? 1 : 0;
        PlayerPrefs.SetString(PlayerDataType.IsPreferentialSpree.ToString(), EncryptDES(i.ToString()));
    }

    /// <summary>
    /// 获取玩家首充状态
    /// </summary>
    public bool GetIsFirstRecharge()
    {
        bool isBuy = false;

        if (PlayerPrefs.HasKey(PlayerDataType.IsFirstRecharge.ToString()))
        {
            // SeedShopProduct reads this to decide whether the first-recharge bonus is added.
            int i = int.Parse(DecryptDES(PlayerPrefs.GetString(PlayerDataType.IsFirstRecharge.ToString(), "0")));
            isBuy = i == 0 ? false : true;
        }

        return isBuy;
    }
    /// <summary>
    /// 设置玩家首充状态
    /// </summary>
    public void SetIsFirstRecharge(bool firstrecharge)
    {
        int i = firstrecharge ? 1 : 0;
        PlayerPrefs.SetString(PlayerDataType.IsFirstRecharge.ToString(), EncryptDES(i.ToString()));
    }

    /// <summary>
    /// 获取菜单状态
    /// </summary>
    /// <returns></returns>
    public int GetMenuId()
    {
        int id = 0;

        if (PlayerPrefs.HasKey("Menu"))
        {
            // A missing key gives 0.
            id = int.Parse(DecryptDES(PlayerPrefs.GetString("Menu", "0")));
        }

        return id;
    }
    /// <summary>
    /// 保存菜单
    /// </summary>
    /// <param name="id">菜单状态</param>
    public void SetMenu(int id)
    {
        PlayerPrefs.SetString("Menu", EncryptDES(id.ToString()));
    }

    /// <summary>
    /// 设置教程步
    /// </summary>
    /// <param name="value"></param>
    public void SetTutorialValue(float value)
    {
        // The key is the type name of Tutorial, so renaming that class loses the saved step.
        PlayerPrefs.SetString(typeof(Tutorial).Name, EncryptDES(value.ToString()));
    }
    /// <summary>
    /// 获取当前教程步
    /// </summary>
    /// <returns></returns>
    public float GetTutorialLevel()
    {
        float values = 0;

        if (PlayerPrefs.HasKey(typeof(Tutorial).Name))
        {
            values = float.Parse(DecryptDES(PlayerPrefs.GetString(typeof(Tutorial).Name, "0.0")));
        }

        return values;
    }
    /// <summary>
    /// 设置玩家数据
    /// </summary>
    /// <param name="key">id</param>
    /// <param name="count">值</param>
    public void SetPlayerData(PlayerDataType type, int key, int count, bool isSummation = true)
    {
        // The whole list for the type is decrypted, changed in memory, re-serialized and written
        // back on each call.
        string str = DecryptDES(PlayerPrefs.GetString(type.ToString(), string.Empty));
        if (!string.IsNullOrEmpty(str))
        {
            List<PlayerPrefsDataValue> values = JsonMapper.ToObject<List<PlayerPrefsDataValue>>(str);

            // If the JSON parses to null, nothing is written.
            if (values != null)
            {
                // Matches on KeyId only. If the list somehow holds duplicates, only the first one
                // is changed.
                PlayerPrefsDataValue data = values.FirstOrDefault(d => { return d.KeyId == key; });
                if (data != null)
                {
                    if (isSummation)
                    {
                        data.Quantity += count;
                    }
                    else
                    {
                        data.Quantity = count;
                    }
                                       
                    // The entry is always removed first and put back only while its quantity is
                    // above 0: at the front for a positive count, at the end otherwise. For
                    // example, [{3:5},{7:2}] with key 7 and count 4 gives [{7:6},{3:5}]. Key 3
                    // with count -2 then gives [{7:6},{3:3}], and key 3 with -3 removes that
                    // entry.
                    values.Remove(data);
                    if (data.Quantity > 0)
                    {
                        if (count > 0)
                        {
                            values.Insert(0, data);
                        }
                        else
                        {
                            values.Add(data);
                        }
                    }                 
                }
                else
                {
                    //添加物品数量时，将物品改变数量后插到第一位；扣除物品数量时，将物品改变数量后插到末尾
                    values.Insert(0, new PlayerPrefsDataValue { KeyId = key, Quantity = count });
                }

                // A key not yet in the list was inserted at index 0 with Quantity equal to count,
                // whatever its sign, so a first zero or negative count is stored as it is.
                str = JsonMapper.ToJson(values);
                PlayerPrefs.SetString(type.ToString(), EncryptDES(str));
            }
        }
        else
        {
            // No saved list (empty decrypted text) starts a one-entry list, again storing count as
            // given, even when it is zero or negative.
            List<PlayerPrefsDataValue> values = new List<PlayerPrefsDataValue>();
            values.Insert(0, new PlayerPrefsDataValue { KeyId = key, Quantity = count });
            str = JsonMapper.ToJson(values);
            PlayerPrefs.SetString(type.ToString(), EncryptDES(str));
        }
    }
    /// <summary>
    /// 获取钻石
    /// </summary>
    /// <returns></returns>
    public int GetDiamond()
    {
        int diamond = 0;

        if (PlayerPrefs.HasKey(PlayerDataType.Diamond.ToString()))
        {
            // Without a Diamond key, the result is 0.
            diamond = int.Parse(DecryptDES(PlayerPrefs.GetString(PlayerDataType.Diamond.ToString(), "0")));
        }

        return diamond;
    }

    /// <summary>
    /// 设置钻石
    /// </summary>
    /// <param name="diamond"></param>
    public void SetDiamond(int diamond)
    {
        // Same change-and-clamp rule as SetPlayerGold. The diamond label is then refreshed with
        // the saved total, even when nothing was written.
        if (PlayerPrefs.HasKey(PlayerDataType.Diamond.ToString()))
        {
            int curr = this.GetDiamond();
            int sum = curr + diamond;
            if (sum < 0)
            {
                sum = 0;
            }
            PlayerPrefs.SetString(PlayerDataType.Diamond.ToString(), EncryptDES(sum.ToString()));
        }
        else if (diamond > 0)
        {
            PlayerPrefs.SetString(PlayerDataType.Diamond.ToString(), EncryptDES(diamond.ToString()));
        }

        LifeSystem.UpdateDiamondLabel(this.GetDiamond());
    }

    /// <summary>
    /// 获取通用Int类型数据
    /// </summary>
    /// <param name="dataType"></param>
    /// <returns></returns>
    public int GetIntData(string dataType)
    { 
        int d = 0;

        if (PlayerPrefs.HasKey(dataType))
        {
            // Any key name can be passed, but the value stored under it must decrypt to an
            // integer, as IntDataIncrement writes it.
            d = int.Parse(DecryptDES(PlayerPrefs.GetString(dataType, "0")));
        }

        return d;
    }

    /// <summary>
    /// 通用递增Int类型数据
    /// </summary>
    /// <param name="dateType"></param>
    /// <param name="increment"></param>
    public void IntDataIncrement(string dateType, int increment)
    {
        // Same change-and-clamp rule as SetPlayerGold, applied to any key. With 4 saved, -6 stores
        // 0; with no key, only a positive increment is written.
        if (PlayerPrefs.HasKey(dateType))
        {
            int curr = int.Parse(DecryptDES(PlayerPrefs.GetString(dateType, "0")));
            int sum = curr + increment;
            if (sum < 0)
            {
                sum = 0;
            }
            PlayerPrefs.SetString(dateType, EncryptDES(sum.ToString()));
        }
        else if(increment > 0)
        {
            PlayerPrefs.SetString(dateType, EncryptDES(increment.ToString()));
        }
        // Refreshes the diamond label whatever key was changed.
        LifeSystem.UpdateDiamondLabel(this.GetDiamond());
    }
    #region Music
    /// <summary>
    /// 设置音乐音量
    /// </summary>
    /// <param name="volume">音量0~1</param>
    public void SetVolumeMusic(float volume)
    {
        PlayerPrefs.SetString("VolumeMusic", EncryptDES(volume.ToString()));
    }
    /// <summary>
    /// 获取音乐音量
    /// </summary>
    /// <returns></returns>
    public float GetVolumeMusic()
    {
        // A missing key gives "1", which is not valid Base64, so DecryptDES returns it and the
        // volume reads as 1.
        return float.Parse(DecryptDES(PlayerPrefs.GetString("VolumeMusic", "1")));
    }
    /// <summary>
    /// 设置音效
    /// </summary>
    /// <param name="volume">音量0~1</param>
    public void SetVolumeEffects(float volume)
    {
        PlayerPrefs.SetString("VolumeEffects", EncryptDES(volume.ToString()));
    }
    /// <summary>
    /// 获取音效音量
    /// </summary>
    /// <returns></returns>
    public float GetVolumeEffects()
    {
        // Same default as GetVolumeMusic: no key gives 1.
        return float.Parse(DecryptDES(PlayerPrefs.GetString("VolumeEffects", "1")));
    }
    /// <summary>
    /// 设置音乐静音状态
    /// </summary>
    /// <param name="isMute"></param>
    public void SetVolumeMusicMute(bool isMute)
    {
        PlayerPrefs.SetString("VolumeMusicMute", EncryptDES((isMute ? 1 : 0).ToString()));
    }
    /// <summary>
    /// 获取音乐静音状态
    /// </summary>
    /// <returns></returns>
    public bool GetVolumeMusicMute()
    {
        // Only a stored 1 means muted, unlike the spree getters, which accept any non-zero value;
        // no key gives false.
        return int.Parse(DecryptDES(PlayerPrefs.GetString("VolumeMusicMute", "0"))) == 1 ? true : false;
    }
    /// <summary>
    /// 设置音效静音状态
    /// </summary>
    /// <param name="isMute"></param>
    public void SetVolumeEffectsMute(bool isMute)
    {
        PlayerPrefs.SetString("VolumeEffectsMute", EncryptDES((isMute ? 1 : 0).ToString()));
    }
    /// <summary>
    /// 获取音效静音状态
    /// </summary>
    /// <returns></returns>
    public bool GetVolumeEffectsMute()
    {
        return int.Parse(DecryptDES(PlayerPrefs.GetString("VolumeEffectsMute", "0"))) == 1 ? true : false;
    }

    #endregion

    /// <summary>
    /// 加密
    /// </summary>
    /// <param name="encryptString"></param>
    /// <returns></returns>
    public string EncryptDES(string encryptString)
    {
        try
        {
            // UTF-8 text is encrypted with the provider's default CBC mode and PKCS7 padding, then
            // Base64-encoded. A 1-to-7-byte input pads to 8 bytes, or 12 Base64 characters; an
            // 8-byte input grows to 16.
            byte[] rgbKey = Encoding.UTF8.GetBytes(keyss.Substring(0, 8));
            byte[] rgbIV = Keys;
            byte[] inputByteArray = Encoding.UTF8.GetBytes(encryptString);
            using (DESCryptoServiceProvider dcsp = new DESCryptoServiceProvider())
            using (ICryptoTransform encryptor = dcsp.CreateEncryptor(rgbKey, rgbIV))
            using (MemoryStream mStream = new MemoryStream())
            using (CryptoStream cStream = new CryptoStream(mStream, encryptor, CryptoStreamMode.Write))
            {
                cStream.Write(inputByteArray, 0, inputByteArray.Length);
                cStream.FlushFinalBlock();
                return Convert.ToBase64String(mStream.ToArray());
            }
        }
        catch
        {
            // On any exception, the plain input is returned. DecryptDES also returns its input on
            // failure, so such a value reads back as itself.
            return encryptString;
        }
    }
    
    /// <summary>
    /// 解密
    /// </summary>
    /// <param name="decryptString"></param>
    /// <returns></returns>
    public string DecryptDES(string decryptString)
    {
        try
        {
            byte[] rgbKey = Encoding.UTF8.GetBytes(keyss);
            byte[] rgbIV = Keys;
            // Reverses EncryptDES: Base64 decode, DES decrypt with the same IV, then UTF-8 decode.
            byte[] inputByteArray = Convert.FromBase64String(decryptString);
            using (DESCryptoServiceProvider DCSP = new DESCryptoServiceProvider())
            using (ICryptoTransform decryptor = DCSP.CreateDecryptor(rgbKey, rgbIV))
            using (MemoryStream mStream = new MemoryStream())
            using (CryptoStream cStream = new CryptoStream(mStream, decryptor, CryptoStreamMode.Write))
            {
                cStream.Write(inputByteArray, 0, inputByteArray.Length);
                cStream.FlushFinalBlock();
                return Encoding.UTF8.GetString(mStream.ToArray());
            }
        }
        catch
        {
            // Text that is not valid Base64 or does not decrypt comes back unchanged. This is how
            // the plain defaults "0" and "1" passed by the getters reach the parsers.
            return decryptString;
        }
    }
    /// <summary>
    /// 保存生命系统信息
    /// </summary>
    /// <returns></returns>
    public void SetLifeInfo(LifeSystemInfo value)
    {
        // GetLifeInfo reads this same key and parses it with JsonMapper.
        PlayerPrefs.SetString("LifeInfo", EncryptDES(value.ToString()));
    }
    /// <summary>
    /// 获取信息
    /// </summary>
    public LifeSystemInfo GetLifeInfo()
    {
        // No default is given, so a missing key yields an empty string and the method returns
        // null; callers must handle null.
        string strValue = DecryptDES(PlayerPrefs.GetString("LifeInfo"));
        if (!string.IsNullOrEmpty(strValue))
        {
            return JsonMapper.ToObject<LifeSystemInfo>(strValue);
        }
        return null;
    }
    /// <summary>
    /// 保存真障碍物记录
    /// </summary>
    /// <param name="r"></param>
    public void SaveRoadblockRecord(RoadblockRecord r)
    {
        // Upserts by RoadblockId. An existing record gets only IsShowed copied from r, and a new
        // id appends r itself; the whole list is rewritten on each call.
        List<RoadblockRecord> records = GetRoadblockRecords();
        if (records == null)
        {
            records = new List<RoadblockRecord>();
        }
        if (records.Count(c => { return c.RoadblockId == r.RoadblockId; }) > 0)
        {
            RoadblockRecord record = records.First(c => { return c.RoadblockId == r.RoadblockId; });
            record.IsShowed = r.IsShowed;
        }
        else
        {
            records.Add(r);
        }
        PlayerPrefs.SetString("RoadblockRecord", EncryptDES(JsonMapper.ToJson(records)));
    }
    /// <summary>
    /// 获取真障碍物记录
    /// </summary>
    /// <returns></returns>
    public List<RoadblockRecord> GetRoadblockRecords()
    {
        string strValue = DecryptDES(PlayerPrefs.GetString("RoadblockRecord", string.Empty));
        if (string.IsNullOrEmpty(strValue))
        {
            // Returns null rather than an empty list when nothing is saved, unlike
            // GetPlayerDataByType.
            return null;
        }
        return JsonMapper.ToObject<List<RoadblockRecord>>(strValue);
    }
    /// <summary>
    /// 根据id获取真障碍信息
    /// </summary>
    /// <param name="roadblockId"></param>
    /// <returns></returns>
    public RoadblockRecord GetRoadblockRecord(int roadblockId)
    {
        List<RoadblockRecord> records = GetRoadblockRecords();
        if (records == null)
        {
            return null;
        }
        // Returns null when nothing is saved or no record has that id.
        return records.FirstOrDefault(c => { return c.RoadblockId == roadblockId; });
    }
    /// <summary>
    /// 获取所选串串id
    /// </summary>
    /// <returns></returns>
    public int GetSelectChowHoundId()
    {
        int chowHoundId = 1;

        if (PlayerPrefs.HasKey(PlayerDataType.SelectChowHoundId.ToString()))
        {
            // Defaults to 1. When the key is missing, that 1 is saved so later reads find a stored
            // value.
            chowHoundId = int.Parse(DecryptDES(PlayerPrefs.GetString(PlayerDataType.SelectChowHoundId.ToString(), "1")));
        }
        else
        {
            this.SetSelectChowHoundId(chowHoundId);
        }

        return chowHoundId;
    }
    /// <summary>
    /// 保存所选串串id
    /// </summary>
    /// <param name="id"></param>
    public void SetSelectChowHoundId(int id)
    {
        PlayerPrefs.SetString(PlayerDataType.SelectChowHoundId.ToString(), EncryptDES(id.ToString()));
    }
    /// <summary>
    /// 获取已拿到的星星数
    /// </summary>
    /// <returns></returns>
    public int GetHavingStars()
    {
        // Sums Quantity over every LevelStars entry; for example, entries of 3, 2 and 1 give 6.
        List<PlayerPrefsDataValue> lLevelStars = this.GetPlayerDataByType(PlayerDataType.LevelStars);
        int HavingStars = 0;
        if (lLevelStars != null && lLevelStars.Count > 0)
        {
            foreach (PlayerPrefsDataValue item in lLevelStars)
            {
                HavingStars = HavingStars + item.Quantity;
            }
        }
        return HavingStars;
    }
    /// <summary>
    /// 获取已拥有的食物数量
    /// </summary>
    /// <returns></returns>
    public int GetHavingFoodCount()
    {
        // Returns total units rather than kinds: {food 1: 2, food 4: 3} gives 5.
        List<PlayerPrefsDataValue> foods = this.GetPlayerDataByType(PlayerDataType.Food);
        int HavingFoods = 0;
        if (foods != null && foods.Count > 0)
        {
            foreach (PlayerPrefsDataValue item in foods)
            {
                HavingFoods = HavingFoods + item.Quantity;
            }
        }
        return HavingFoods;
    }
}
