-- The game's read-only content database; the build turns it into td.db with sqlite3.
-- Types follow DBaccess/SqliteHelper: INTEGER for int fields, REAL for double, BOOLEAN for bool, TEXT for string.
BEGIN;

CREATE TABLE LevelInfo (LevelId INTEGER PRIMARY KEY NOT NULL, LevelDetailed TEXT, TotalWave INTEGER NOT NULL, MaterialLevelId INTEGER NOT NULL, DefaultEnergy INTEGER NOT NULL, LevelMapType INTEGER NOT NULL, LevelType INTEGER NOT NULL, audioClipName TEXT);
INSERT INTO LevelInfo VALUES
(1, '第1关', 2, 1, 100, 1, 0, 'battle1'),
(2, '第2关', 2, 1, 120, 1, 0, 'battle1'),
(3, '第3关', 3, 1, 150, 1, 0, 'battle2'),
(4, '第4关', 3, 1, 180, 1, 0, 'battle2'),
(5, '第5关', 3, 2, 200, 2, 0, 'battle2'),
(6, '第6关', 4, 1, 200, 1, 0, 'battle2'),
(7, '第7关', 4, 1, 150, 1, 0, 'battle2'),
(8, '第8关', 3, 1, 150, 1, 0, 'battle2'),
(9, '第9关', 4, 1, 150, 1, 0, 'battle2'),
(16, '演示关', 3, 2, 300, 1, 0, 'battle1');

CREATE TABLE MonsterInfo (MonsterId INTEGER PRIMARY KEY NOT NULL, MonsterName TEXT, MonsterDetailed TEXT, SpawnWeight INTEGER NOT NULL);
INSERT INTO MonsterInfo VALUES
(1, 'Mouse', '老鼠', 1),
(2, 'Cockroach', '蟑螂', 2),
(3, 'Fly', '苍蝇', 2),
(4, 'BigMouse', '大老鼠', 5),
(5, 'PepperMouse', '辣椒鼠', 2),
(6, 'SpicyMouse', '麻辣鼠', 2);

CREATE TABLE LevelMonster (LevelMonsterId INTEGER PRIMARY KEY NOT NULL, LevelId INTEGER NOT NULL, WaveNum INTEGER NOT NULL, MonsterId INTEGER NOT NULL, Quantity INTEGER NOT NULL, MonsterSpeed REAL NOT NULL, Interval REAL NOT NULL, MonsterHP REAL NOT NULL, overrideScale TEXT, IsBossWave INTEGER NOT NULL, Energy INTEGER NOT NULL, PathNum INTEGER NOT NULL);
INSERT INTO LevelMonster VALUES
(1, 1, 1, 1, 5, -1, -1, -1, '', 0, -1, 0),
(2, 1, 2, 1, 5, -1, -1, -1, '', 0, -1, 0),
(3, 1, 2, 2, 3, -1, -1, -1, '', 0, -1, 0),
(4, 2, 1, 1, 6, -1, -1, -1, '', 0, -1, 0),
(5, 2, 1, 2, 2, -1, -1, -1, '', 0, -1, 0),
(6, 2, 2, 2, 5, -1, -1, -1, '', 0, -1, 0),
(7, 2, 2, 3, 3, -1, -1, -1, '', 0, -1, 0),
(8, 3, 1, 1, 8, -1, -1, -1, '', 0, -1, 0),
(9, 3, 2, 2, 6, -1, -1, -1, '', 0, -1, 0),
(10, 3, 2, 3, 4, -1, 1.5, -1, '', 0, -1, 0),
(11, 3, 3, 1, 8, -1, -1, 120, '', 0, -1, 0),
(12, 3, 3, 3, 6, -1, -1, -1, '', 0, -1, 0),
(13, 5, 1, 1, 10, -1, -1, -1, '', 0, -1, 0),
(14, 5, 2, 3, 8, 1.5, 1.5, -1, '', 0, -1, 0),
(15, 5, 3, 2, 6, -1, -1, -1, '', 0, -1, 0),
(16, 5, 3, 4, 1, -1, 2, 2000, '', 1, 50, 0),
(17, 16, 1, 1, 5, -1, -1, -1, '', 0, -1, 0),
(18, 16, 2, 2, 5, -1, -1, -1, '', 0, -1, 0),
(19, 16, 3, 3, 5, -1, -1, -1, '', 0, -1, 0),
(20, 3, 3, 4, 1, -1, -1, 300, '1.5', 1, 30, 0),
(21, 4, 1, 2, 8, -1, -1, -1, '', 0, -1, 0),
(22, 4, 2, 3, 8, -1, -1, -1, '', 0, -1, 0),
(23, 4, 3, 1, 10, -1, -1, -1, '', 0, -1, 0),
(24, 6, 1, 1, 6, -1, -1, -1, '', 0, -1, 0),
(25, 6, 2, 1, 6, -1, -1, -1, '', 0, -1, 0),
(26, 6, 3, 2, 8, -1, 1, 60, '', 0, -1, 0),
(27, 6, 4, 2, 8, -1, 1, 60, '', 0, -1, 0),
(28, 7, 1, 1, 4, -1, -1, -1, '', 0, -1, 0),
(29, 7, 2, 1, 4, -1, -1, -1, '', 0, -1, 0),
(30, 7, 3, 1, 4, -1, -1, -1, '', 0, -1, 0),
(31, 7, 4, 1, 4, -1, -1, -1, '', 0, -1, 0),
(32, 8, 1, 1, 4, -1, -1, -1, '', 0, -1, 0),
(33, 8, 2, 1, 4, -1, -1, -1, '', 0, -1, 0),
(34, 8, 3, 1, 4, -1, -1, -1, '', 0, -1, 0),
(35, 9, 1, 1, 4, -1, -1, -1, '', 0, -1, 0),
(36, 9, 2, 1, 4, -1, -1, -1, '', 0, -1, 0),
(37, 9, 3, 1, 4, -1, -1, -1, '', 0, -1, 0),
(38, 9, 4, 1, 4, -1, -1, -1, '', 0, -1, 0),
(39, 4, 1, 5, 1, -1, -1, -1, '', 0, -1, 0),
(40, 4, 1, 6, 1, -1, -1, -1, '', 0, -1, 0);

-- TurretName is the tower prefab's unitName; TurretId is its ID/prefabID.
CREATE TABLE TurretInfo (TurretId INTEGER PRIMARY KEY NOT NULL, TurretName TEXT, TurretNameCN TEXT, TurretDetailed TEXT, NeedGrowthValue INTEGER NOT NULL, TurretIconName TEXT, Damage REAL NOT NULL, Speed REAL NOT NULL, IsFoodStrengthen BOOLEAN NOT NULL, IsDiamondStrengthen BOOLEAN NOT NULL, StrengthenNeedDiamond INTEGER NOT NULL, StrengthenNeedStar INTEGER NOT NULL, StrengthenNeedEmpirical INTEGER NOT NULL, StrengthenEffectExplain TEXT, StrengthenDamage INTEGER NOT NULL, StrengthenSpeed INTEGER NOT NULL, IsGrowthValueUnLock BOOLEAN NOT NULL, UnLockNeedDiamond INTEGER NOT NULL);
INSERT INTO TurretInfo VALUES
(1, 'Cannon', '大炮', '单体攻击', 0, 'Cannon', 0.4, 0.5, 1, 0, 0, 6, 100, '攻击力提升', 10, 0, 1, 0),
(2, 'Catapult', '投石车', '范围攻击', 20, 'Catapult', 0.6, 0.3, 1, 0, 0, 9, 200, '攻击力提升', 20, 0, 1, 0),
(3, 'IceTower', '冰冻塔', '减慢敌人', 100, 'IceTower', 0.3, 0.6, 0, 1, 30, 0, 0, '攻速提升', 0, 10, 1, 0),
(4, 'FireTower', '火焰塔', '持续伤害', 200, 'FireTower', 0.7, 0.7, 0, 1, 50, 0, 0, '攻击力提升', 20, 10, 1, 0),
(5, 'GoldTower', '金币塔', '击杀获得更多能量', 0, 'GoldTower', 0.5, 0.5, 0, 1, 60, 0, 0, '攻速提升', 0, 20, 0, 50),
(6, 'SaltTower', '盐罐塔', '减速并削弱敌人', 300, 'SaltTower', 0.5, 0.6, 0, 1, 40, 0, 0, '攻速提升', 0, 10, 1, 0);

CREATE TABLE LevelTurret (LevelId INTEGER NOT NULL, TurretId INTEGER NOT NULL, PRIMARY KEY (LevelId, TurretId));
INSERT INTO LevelTurret VALUES
(1, 1),
(2, 1), (2, 2),
(3, 1), (3, 2), (3, 3),
(5, 1), (5, 2), (5, 3), (5, 4),
(6, 1), (6, 2), (7, 1), (7, 2), (8, 1), (8, 2), (9, 1), (9, 2),
(16, 1), (16, 2), (16, 3), (16, 4), (16, 5), (16, 6);

CREATE TABLE LevelDefaultTurret (LevelDefaultTurretID INTEGER PRIMARY KEY NOT NULL, LevelId INTEGER NOT NULL, TurretId INTEGER NOT NULL, BuildPlatformId INTEGER NOT NULL, TurretLevel INTEGER NOT NULL);
INSERT INTO LevelDefaultTurret VALUES
(1, 2, 1, 1, 2),
(2, 6, 1, 1, 3);

CREATE TABLE LevelTeleporter (LevelTeleporterID INTEGER PRIMARY KEY NOT NULL, LevelId INTEGER NOT NULL, TeleporterHP INTEGER NOT NULL);
INSERT INTO LevelTeleporter VALUES
(1, 3, 500);

CREATE TABLE LevelArchitecture (LevelId INTEGER NOT NULL, ArchitectureName TEXT, Coordinate TEXT, BuildPlatformID INTEGER NOT NULL, Direction INTEGER NOT NULL, HP INTEGER NOT NULL);
INSERT INTO LevelArchitecture VALUES
(5, 'Bridge', '0,0,0', 4, 0, 300),
(5, 'Bomb', '2,0,1', 5, 0, 100);

-- TaskTypeId: 1 PlantingSeeds, 2 BuildTurret, 3 TowerCount. TargetResults: 1 Unlimited, 2 HighestLevel, 3 HarvestSeed.
CREATE TABLE LevelTask (LevelTaskId INTEGER PRIMARY KEY NOT NULL, LevelId INTEGER NOT NULL, TaskTypeId INTEGER NOT NULL, TargerId INTEGER NOT NULL, TargerNumber INTEGER NOT NULL, TargetResults INTEGER NOT NULL, TaskExplanation TEXT);
INSERT INTO LevelTask VALUES
(1, 3, 2, 1, 1, 2, '把1个大炮升到最高级'),
(2, 3, 3, 2, 3, 1, '投石车不超过3个'),
(3, 5, 1, 1, 2, 3, '收获2个蔬菜'),
(4, 16, 2, 1, 1, 2, '把1个大炮升到最高级'),
(5, 8, 2, 1, 1, 2, '把1个大炮升到最高级');

CREATE TABLE MaterialLevelInfo (MaterialLeveId INTEGER PRIMARY KEY NOT NULL, LevelName TEXT, MinDropProbability INTEGER NOT NULL, MaxDropProbability INTEGER NOT NULL);
INSERT INTO MaterialLevelInfo VALUES
(1, '初级', 30, 60),
(2, '中级', 50, 80);

-- Seed types: prefab Seed<id>, sprite seed<id>. Shares no column with MaterialInfo but MaterialTypeId.
CREATE TABLE MaterialType (MaterialTypeId INTEGER PRIMARY KEY NOT NULL, MaterialTypeName TEXT, SeedConsumeEnergy INTEGER NOT NULL, SeedHarvestingEnergy INTEGER NOT NULL, SeedNursingNumber INTEGER NOT NULL, SeedNursingEnergy INTEGER NOT NULL, SeedNursingTime INTEGER NOT NULL);
INSERT INTO MaterialType VALUES
(1, '蔬菜', 20, 40, 2, 10, 10),
(2, '肉类', 40, 80, 2, 20, 15),
(3, '调料', 30, 60, 2, 15, 12),
(4, '海鲜', 50, 100, 2, 25, 20);

CREATE TABLE MaterialInfo (MaterialId INTEGER PRIMARY KEY NOT NULL, MaterialName TEXT, MaterialTypeId INTEGER NOT NULL, Price INTEGER NOT NULL, ImgName TEXT, MaterialDetailed TEXT, MaterialLevelId INTEGER NOT NULL, DropProbability INTEGER NOT NULL);
INSERT INTO MaterialInfo VALUES
(1, '番茄', 1, 10, 'sc-01', '新鲜的番茄', 1, 90),
(2, '土豆', 1, 10, 'sc-02', '新鲜的土豆', 1, 90),
(3, '青椒', 1, 12, 'sc-03', '新鲜的青椒', 1, 80),
(4, '豆腐', 1, 15, 'sc-04', '嫩豆腐', 1, 80),
(11, '鸡肉', 2, 30, 'sc-11', '鲜嫩的鸡肉', 1, 70),
(12, '猪肉', 2, 30, 'sc-12', '新鲜的猪肉', 1, 70),
(16, '辣椒', 3, 15, 'sc-16', '火红的辣椒', 1, 80),
(17, '花椒', 3, 15, 'sc-17', '麻香的花椒', 2, 60),
(21, '虾', 4, 40, 'sc-21', '鲜活的虾', 2, 60),
(25, '鱼', 4, 40, 'sc-25', '鲜活的鱼', 2, 60);

CREATE TABLE Cuisine (CuisineId INTEGER PRIMARY KEY NOT NULL, CuisineName TEXT, CuisineDetailed TEXT);
INSERT INTO Cuisine VALUES
(1, '川菜', '麻辣鲜香'),
(2, '粤菜', '清淡鲜美'),
(3, '家常菜', '简单可口');

CREATE TABLE FoodInfo (FoodId INTEGER PRIMARY KEY NOT NULL, CuisineId INTEGER NOT NULL, FoodName TEXT, CookDifficulty REAL NOT NULL, ImgName TEXT, FoodDetailed TEXT, CookTime INTEGER NOT NULL, CookPrice INTEGER NOT NULL, CookGrowthValue INTEGER NOT NULL);
INSERT INTO FoodInfo VALUES
(1, 1, '麻婆豆腐', 1, 'food_001', '麻辣的豆腐', 3, 50, 20),
(2, 1, '宫保鸡丁', 1.5, 'food_002', '香辣的鸡丁', 4, 80, 30),
(3, 2, '白切鸡', 1, 'food_003', '鲜嫩的白切鸡', 3, 60, 20),
(4, 2, '虾饺', 2, 'food_004', '晶莹的虾饺', 5, 100, 40),
(5, 3, '番茄土豆汤', 0.5, 'food_005', '暖胃的汤', 2, 30, 10),
(6, 3, '红烧鱼', 2.5, 'food_006', '酱香的鱼', 6, 120, 50);

CREATE TABLE FoodMaterialContent (FoodMaterialContentId INTEGER PRIMARY KEY NOT NULL, FoodId INTEGER NOT NULL, MaterialId INTEGER NOT NULL, Quantity INTEGER NOT NULL);
INSERT INTO FoodMaterialContent VALUES
(1, 1, 4, 2), (2, 1, 12, 1), (3, 1, 16, 1), (4, 1, 17, 1),
(5, 2, 11, 2), (6, 2, 16, 1), (7, 2, 17, 1),
(8, 3, 11, 2),
(9, 4, 21, 2), (10, 4, 12, 1),
(11, 5, 1, 1), (12, 5, 2, 1),
(13, 6, 25, 2), (14, 6, 16, 1);

CREATE TABLE LevelFood (LevelId INTEGER NOT NULL, FoodId INTEGER NOT NULL, Quantity INTEGER NOT NULL, PRIMARY KEY (LevelId, FoodId));
INSERT INTO LevelFood VALUES
(1, 5, 1), (2, 5, 1), (3, 1, 1), (5, 2, 1), (16, 3, 1);

-- Dish a map roadblock asks for before level LevelId, one row per level.
CREATE TABLE LevelSelectFood (LevelId INTEGER PRIMARY KEY NOT NULL, FoodId INTEGER NOT NULL, FoodQuantity INTEGER NOT NULL, CuisineId INTEGER NOT NULL, CuisineQuantity INTEGER NOT NULL);
INSERT INTO LevelSelectFood VALUES
(1, 5, 1, 3, 1),
(2, 5, 1, 3, 1),
(3, 1, 1, 1, 1),
(4, 3, 1, 2, 1),
(5, 2, 1, 1, 1),
(6, 6, 1, 3, 1);

CREATE TABLE LevelReward (LevelRewardId INTEGER PRIMARY KEY NOT NULL, LevelId INTEGER NOT NULL, MaterialId INTEGER NOT NULL, Quantity INTEGER NOT NULL);
INSERT INTO LevelReward VALUES
(1, 1, 1, 2),
(2, 2, 2, 2),
(3, 3, 11, 2), (4, 3, 16, 1),
(5, 5, 21, 2), (6, 5, 25, 1),
(7, 16, 4, 1);

-- Ability ids are the Skill keys and Ability.ID of the ability prefabs.
CREATE TABLE AbilityInfo (AbilityInfoId INTEGER PRIMARY KEY NOT NULL, AbilityName TEXT, AbilityNameCN TEXT, AbilityDetailed TEXT, NeedGrowthValue INTEGER NOT NULL, AbilityIconName TEXT, Diamond INTEGER NOT NULL);
INSERT INTO AbilityInfo VALUES
(1, 'Pingdiguo', '平底锅', '砸晕路上的敌人', 0, 'pingdiguo', 10),
(2, 'RollingPin', '擀面杖', '沿路碾压所有敌人', 0, 'RollingPin', 10),
(3, 'PotCover', '锅盖', '重创正在攻击的敌人', 0, 'PotCover', 15),
(4, 'Freezing', '全体冰冻', '冻住所有敌人', 0, 'Freezing', 20),
(5, 'RipeningAgent', '催熟剂', '让所有食材立即成熟', 0, 'RipeningAgent', 5),
(6, 'Lid', '锅盖护盾', '保护炮塔不被辣椒封锁', 0, 'Lid', 10),
(7, 'Rag', '抹布', '保护炮塔不被麻辣封锁', 0, 'Rag', 10),
(8, 'Temptation', '诱饵', '把路上的敌人引回去', 0, 'Temptation', 10),
(9, 'Shield', '护盾', '挡住敌人吃掉的生命', 0, 'Shield', 15);

-- TutoriailType: Level (map, by the last level), Scene (battle), Strengthen (LevelId 0). TagId names BuildPlatform<TagId>.
-- At most one step of a list uses the CompleteWait clock (it runs once a list). Main.LevelTutorials: 6 Pingdiguo, 7 MaterialCultivate, 9 RipeningAgent.
CREATE TABLE TutorialInfo (TutorialId INTEGER PRIMARY KEY NOT NULL, LevelId INTEGER NOT NULL, Operation TEXT, TagId INTEGER NOT NULL, TutoriailType TEXT, TurretId INTEGER NOT NULL);
INSERT INTO TutorialInfo VALUES
(1, 2, 'CreateTower', 2, 'Scene', 1),
(2, 2, 'UpgradeTower', 2, 'Scene', 1),
(3, 3, 'ToLevel', 0, 'Level', 0),
(4, 3, 'ExtraTask', 0, 'Level', 0),
(5, 0, 'Strengthen', 0, 'Strengthen', 1),
(6, 2, 'RescindTower', 2, 'Scene', 1),
(7, 4, 'Cook', 0, 'Level', 0),
(8, 4, 'Cooking', 0, 'Level', 0),
(9, 5, 'Backpack', 0, 'Level', 0),
(10, 6, 'FoodBrowsing', 0, 'Level', 0),
(11, 6, 'SeedRevelation', 1, 'Scene', 1),
(12, 6, 'TowerSeniorSkill', 1, 'Scene', 1),
(13, 6, 'TutorialPan', 1, 'Scene', 1),
(14, 7, 'CreateSeed', 7, 'Scene', 0),
(15, 7, 'SeedMaintain', 7, 'Scene', 0),
(16, 8, 'ExtraTaskSchedule', 1, 'Scene', 0),
(17, 9, 'CreateSeed', 7, 'Scene', 0),
(18, 9, 'Fertilizer', 7, 'Scene', 0);

-- ShopItemName is a PlayerPrefs key; for props it is the AbilityInfoId.
CREATE TABLE ShopItem (ShopItemId INTEGER PRIMARY KEY NOT NULL, ShopItemName TEXT);
INSERT INTO ShopItem VALUES
(1, 'RMB'), (2, 'Diamond'), (3, 'Gold'), (4, 'Life'),
(11, '1'), (12, '2'), (13, '3'), (14, '4'), (15, '5');

-- 6, 13 and 14: the first-recharge offers of 3, 4 and 5 (paid with their codes).
CREATE TABLE ShopItemExchange (ShopItemExchangeId INTEGER PRIMARY KEY NOT NULL, FromShopItemId INTEGER NOT NULL, ToShopItemId INTEGER NOT NULL, FromNum INTEGER NOT NULL, IOSFromNum INTEGER NOT NULL, ToNum INTEGER NOT NULL, IAPname TEXT, AndroidNumber TEXT, PayCode TEXT, CDMAIAP TEXT);
INSERT INTO ShopItemExchange VALUES
(1, 2, 3, 10, 10, 500, '', '', '', ''),
(2, 2, 3, 50, 50, 3000, '', '', '', ''),
(3, 1, 2, 6, 6, 60, 'diamond60', '002', 'PAYCODE_002', 'CDMAIAP_002'),
(4, 1, 2, 10, 12, 120, 'diamond120', '004', 'PAYCODE_004', 'CDMAIAP_004'),
(5, 1, 2, 20, 25, 300, 'diamond300', '005', 'PAYCODE_005', 'CDMAIAP_005'),
(6, 1, 2, 6, 6, 120, 'diamond60first', '003', 'PAYCODE_003', 'CDMAIAP_003'),
(7, 2, 4, 8, 8, 1, '', '', '', ''),
(8, 2, 11, 10, 10, 1, '', '', '', ''),
(9, 2, 12, 10, 10, 1, '', '', '', ''),
(10, 2, 13, 15, 15, 1, '', '', '', ''),
(11, 2, 14, 20, 20, 1, '', '', '', ''),
(12, 2, 15, 5, 5, 1, '', '', '', ''),
(13, 1, 2, 10, 12, 240, 'diamond120first', '', '', ''),
(14, 1, 2, 20, 25, 600, 'diamond300first', '', '', '');

-- LotteryInterfaceType: 2 Gameing (ids 1-8), 1 WorldMap (ids 9-16); probabilities add up to 100 per wheel.
CREATE TABLE LotteryInfo (LotteryInfoID INTEGER PRIMARY KEY NOT NULL, LotteryType TEXT, TargerId INTEGER NOT NULL, Quantity INTEGER NOT NULL, LotteryProbability INTEGER NOT NULL, LotteryDescription TEXT, LotteryInterfaceType INTEGER NOT NULL);
INSERT INTO LotteryInfo VALUES
(1, 'Gold', 0, 100, 30, '100金币', 2),
(2, 'Gold', 0, 300, 20, '300金币', 2),
(3, 'Diamond', 0, 5, 10, '5钻石', 2),
(4, 'Diamond', 0, 20, 5, '20钻石', 2),
(5, 'Ability', 1, 1, 10, '平底锅', 2),
(6, 'Ability', 2, 1, 10, '擀面杖', 2),
(7, 'Ability', 4, 1, 5, '全体冰冻', 2),
(8, 'Ability', 5, 1, 10, '催熟剂', 2),
(9, 'Gold', 0, 200, 30, '200金币', 1),
(10, 'Gold', 0, 500, 15, '500金币', 1),
(11, 'Diamond', 0, 2, 15, '2钻石', 1),
(12, 'Diamond', 0, 10, 5, '10钻石', 1),
(13, 'Ability', 1, 2, 10, '平底锅', 1),
(14, 'Ability', 2, 2, 10, '擀面杖', 1),
(15, 'Ability', 3, 1, 10, '锅盖', 1),
(16, 'Ability', 4, 1, 5, '全体冰冻', 1);

CREATE TABLE SeedLandInfo (ID INTEGER PRIMARY KEY NOT NULL, UnlockLevelId INTEGER NOT NULL, UnlockDiamondQuantity INTEGER NOT NULL);
INSERT INTO SeedLandInfo VALUES
(1, 1, 10), (2, 1, 20), (3, 3, 30), (4, 3, 40), (5, 5, 50), (6, 5, 60);

-- Prefab Resources/Prefabs/ChowHound/ChowHound<id>; the locked icon is the first 4 letters of IconName plus -0.
CREATE TABLE ChowHoundInfo (ChowHoundInfoId INTEGER PRIMARY KEY NOT NULL, ChowHoundName TEXT, IconName TEXT, AnimationName TEXT, ChowHoundExplain TEXT, SkillName TEXT, SkillIconName TEXT, SkillExplain TEXT, UnLockGrowthValue INTEGER NOT NULL, UnLockDiamond INTEGER NOT NULL, IsGrowthValueUnLock BOOLEAN NOT NULL);
INSERT INTO ChowHoundInfo VALUES
(1, '串串香', 'chow-1', 'chow1-', '爱吃串串的小兽', '加油', 'skill-1', '为炮塔加油', 0, 0, 1),
(2, '小笼包', 'chow-2', 'chow2-', '爱吃包子的小兽', '鼓劲', 'skill-2', '为炮塔鼓劲', 100, 30, 1);

CREATE TABLE IOSIAPInfo (InfoId INTEGER PRIMARY KEY NOT NULL, IAPNum TEXT, IAPType TEXT, ProductType TEXT, ProductID INTEGER NOT NULL, ProductQuantity INTEGER NOT NULL, ProductGiveQuantity INTEGER NOT NULL);
INSERT INTO IOSIAPInfo VALUES
(1, 'diamond60', 'Shop', 'Diamond', 0, 60, 60),
(2, 'diamond120', 'Shop', 'Diamond', 0, 120, 0),
(3, 'novice', 'NovicePackage', 'Glod', 0, 500, 0),
(4, 'novice', 'NovicePackage', 'Life', 0, 5, 0),
(5, 'novice', 'NovicePackage', 'Props', 1, 3, 0),
(6, 'gamediamond60', 'GameShop', 'Diamond', 0, 60, 0);

COMMIT;
