-- PMS schema (MariaDB). Loaded into an empty database by scripts/db.sh.

-- 车场信息（ParkInfo / Login / MyVar.DtPark 读取）
CREATE TABLE Park (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  name VARCHAR(100) NULL,
  addr VARCHAR(100) NULL,
  phone VARCHAR(200) NULL,
  PMSID VARCHAR(50) NULL,
  scanpayurl VARCHAR(255) NULL,
  UploadUrl VARCHAR(255) NULL,
  WxChangeUrl VARCHAR(255) NULL,
  OnlinePayUrl VARCHAR(255) NULL,
  UnSenseServer VARCHAR(100) NULL,
  VIPServer VARCHAR(100) NULL,
  PhotoUrl VARCHAR(255) NULL,
  ClientAPIUrl VARCHAR(255) NULL,
  VideoAPIUrl VARCHAR(255) NULL,
  ETCUrl VARCHAR(255) NULL,
  ETC_ParkCode VARCHAR(50) NULL,
  ETC_CertPwd VARCHAR(100) NULL
) DEFAULT CHARSET=utf8mb4;

-- OSS 对象存储配置（每车场一行），GetListByParkID_Other 表0
CREATE TABLE OSSInfo (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  ParkID VARCHAR(50) NOT NULL DEFAULT '',
  AccessKeyId VARCHAR(100) NULL,
  AccessKeySecret VARCHAR(100) NULL,
  Endpoint VARCHAR(255) NULL,
  BucketName VARCHAR(100) NULL,
  UNIQUE KEY uk_OSSInfo_ParkID (ParkID)
) DEFAULT CHARSET=utf8mb4;

-- 第三方推送/电子发票配置（每车场一行），GetListByParkID_Other 表1
CREATE TABLE InvoiceInfo (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  ParkID VARCHAR(50) NOT NULL DEFAULT '',
  TransportType INT NULL,
  park_code VARCHAR(100) NULL,
  appid VARCHAR(100) NULL,
  appsecret VARCHAR(255) NULL,
  url VARCHAR(255) NULL,
  qr_url VARCHAR(255) NULL,
  invoice_url VARCHAR(255) NULL,
  invoice_qr_url VARCHAR(255) NULL,
  invoice_key VARCHAR(255) NULL,
  UNIQUE KEY uk_InvoiceInfo_ParkID (ParkID)
) DEFAULT CHARSET=utf8mb4;

-- 支付宝配置（每车场一行），GetListByParkID_Other 表2 / GetModel_Alipay
CREATE TABLE AlipayInfo (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  ParkID VARCHAR(50) NOT NULL DEFAULT '',
  alipayName VARCHAR(100) NULL,
  alipay_pid VARCHAR(100) NULL,
  alipay_app_id VARCHAR(100) NULL,
  alipay_charset VARCHAR(20) NULL,
  alipay_sign_type VARCHAR(20) NULL,
  alipay_rsa_public_key TEXT NULL,
  rsa_private_key TEXT NULL,
  alipay_buyid VARCHAR(100) NULL,
  alipayType INT NULL,
  TagName VARCHAR(100) NULL,
  GoodsName VARCHAR(100) NULL,
  status INT NULL,
  UNIQUE KEY uk_AlipayInfo_ParkID (ParkID)
) DEFAULT CHARSET=utf8mb4;

-- 微信支付配置（每车场一行），GetListByParkID_Other 表3 / GetModel_WechatPay
CREATE TABLE WeChatPayInfo (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  ParkID VARCHAR(50) NOT NULL DEFAULT '',
  WeChatName VARCHAR(100) NULL,
  WeChatAPPID VARCHAR(100) NULL,
  WeChatAPPSECRET VARCHAR(255) NULL,
  WeChatMCHID VARCHAR(100) NULL,
  WeChatSubMCHID VARCHAR(100) NULL,
  WeChatKEY VARCHAR(255) NULL,
  WeChatSSLCERT_PASSWORD VARCHAR(255) NULL,
  isWxService INT NULL,
  WeChatType INT NULL,
  MchPrivateKey TEXT NULL,
  PlatPublicKey TEXT NULL,
  TagName VARCHAR(100) NULL,
  GoodsName VARCHAR(100) NULL,
  Status INT NULL,
  UNIQUE KEY uk_WeChatPayInfo_ParkID (ParkID)
) DEFAULT CHARSET=utf8mb4;

-- 车牌颜色费率（RatePlateColor.Update / ParkInfo GetList_Load "T_PAK_RatePlateColor"）
CREATE TABLE T_PAK_RatePlateColor (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  plateColor VARCHAR(20) NULL,
  CommRateID VARCHAR(50) NULL,
  HolidayRateID VARCHAR(50) NULL,
  WeekEndRateID VARCHAR(50) NULL,
  Status INT NULL,
  ParkingAreaID VARCHAR(50) NULL,
  ParkID VARCHAR(50) NULL,
  RateType VARCHAR(20) NULL,
  package_id VARCHAR(50) NULL
) DEFAULT CHARSET=utf8mb4;

-- 二级费率（Add_T_PAK_Rate_ToSecRate 写入；列取自 RateInfoList2 的时段费率字段）
CREATE TABLE SecRate (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  RateOneID VARCHAR(50) NULL,
  ParkID VARCHAR(50) NULL,
  bgnTm VARCHAR(20) NULL,
  overTm VARCHAR(20) NULL,
  baseTm INT NULL,
  baseMon FLOAT NULL,
  addTm INT NULL,
  addMon FLOAT NULL,
  maxMon FLOAT NULL,
  freeTime INT NULL,
  Status INT NULL
) DEFAULT CHARSET=utf8mb4;

-- 路内特殊车辆（AllCdInfo.GetCatc_t_road_within_special_vehicle(plateno, ParkID) 查询）
CREATE TABLE catc_t_road_within_special_vehicle (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  plateno VARCHAR(20) NULL,
  platecolor VARCHAR(20) NULL,
  ParkID VARCHAR(50) NULL
) DEFAULT CHARSET=utf8mb4;

-- 车牌车色价格优惠券
CREATE TABLE T_Trade_CouponInfo_Plate (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Plate VARCHAR(20) NULL,
  PlateColor VARCHAR(20) NULL,
  Price DECIMAL(10,2) NULL,
  ParkID VARCHAR(50) NULL
) DEFAULT CHARSET=utf8mb4;

-- 员工、登录记忆、员工区域关联、系统显示设置、网页菜单/角色/功能权限、一级区域

CREATE TABLE Employments (
  uCode varchar(50) NOT NULL,
  uName varchar(50) NOT NULL DEFAULT '',
  uPwd varchar(50) NOT NULL DEFAULT '',
  uRole_id int NOT NULL DEFAULT 0,
  uPhoto varchar(255) NOT NULL DEFAULT '',
  uAreaType int NOT NULL DEFAULT 0,
  isAdmin int NOT NULL DEFAULT 0,
  RoleID varchar(50) NOT NULL DEFAULT '',
  devId varchar(50) NULL,
  Token varchar(50) NULL,
  PRIMARY KEY (uCode)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE EmploymentsLogin (
  uCode varchar(50) NOT NULL,
  uPwd varchar(50) NOT NULL DEFAULT '',
  IsMemory int NOT NULL DEFAULT 0,
  PRIMARY KEY (uCode)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE EmploymentsAreaConn (
  id int NOT NULL AUTO_INCREMENT,
  uCode varchar(50) NOT NULL,
  areaKd1_id int NOT NULL,
  PRIMARY KEY (id),
  KEY ix_EmploymentsAreaConn_uCode (uCode)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE AreaKd1 (
  id int NOT NULL AUTO_INCREMENT,
  name varchar(50) NOT NULL DEFAULT '',
  ParkingAreaID varchar(50) NOT NULL DEFAULT '',
  ParkID varchar(50) NULL,
  Status int NOT NULL DEFAULT 1,
  nml_rateId varchar(50) NULL,
  feteDay_rateId varchar(50) NULL,
  restDay_rateId varchar(50) NULL,
  SlipName varchar(100) NULL,
  maxCarNum int NOT NULL DEFAULT 0,
  curCarNum int NOT NULL DEFAULT 0,
  MaxTempCarNum int NOT NULL DEFAULT 0,
  CurTempCarNum int NOT NULL DEFAULT 0,
  StartTm datetime NULL,
  EndTm datetime NULL,
  WarnTime int NOT NULL DEFAULT 0,
  IsFulll int NOT NULL DEFAULT 0,
  Isfull int NOT NULL DEFAULT 0,
  IsShowLEDSpaces int NOT NULL DEFAULT 0,
  TimeOutPayType int NOT NULL DEFAULT 0,
  FreeCarRule varchar(500) NULL,
  UsableSpace int NOT NULL DEFAULT 0,
  maxCarNumLED int NOT NULL DEFAULT 0,
  minCarNumLED int NOT NULL DEFAULT 0,
  PRIMARY KEY (id)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE SysShow (
  SysID int NOT NULL AUTO_INCREMENT,
  sysType varchar(200) NOT NULL DEFAULT '',
  chgeUserInfo varchar(100) NOT NULL DEFAULT '',
  ParkID varchar(50) NULL,
  PRIMARY KEY (SysID),
  KEY ix_SysShow_ParkID (ParkID)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE WebPower (
  Id int NOT NULL AUTO_INCREMENT,
  Pid varchar(50) NOT NULL DEFAULT '0',
  UserId varchar(50) NULL,
  Icon varchar(100) NULL,
  `Index` varchar(200) NULL,
  Title varchar(100) NOT NULL DEFAULT '',
  WebName_EN varchar(100) NULL,
  KindDegree int NOT NULL DEFAULT 0,
  KindNo int NOT NULL DEFAULT 0,
  IsShow int NOT NULL DEFAULT 1,
  IsAdd int NOT NULL DEFAULT 0,
  MenuType int NOT NULL DEFAULT 0,
  IsDefaultBtns int NOT NULL DEFAULT 0,
  IsFrame int NOT NULL DEFAULT 0,
  Perms varchar(200) NULL,
  Component varchar(200) NULL,
  PermsShow varchar(200) NULL,
  PRIMARY KEY (Id)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE WebPower_Role (
  ID int NOT NULL AUTO_INCREMENT,
  RoleID varchar(50) NOT NULL,
  RoleName varchar(100) NOT NULL DEFAULT '',
  RolePages text NULL,
  RolePages_m text NULL,
  RolePages_Rpt text NULL,
  Status int NOT NULL DEFAULT 1,
  PRIMARY KEY (ID),
  KEY ix_WebPower_Role_RoleID (RoleID)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE WebFunctionPower (
  ID int NOT NULL AUTO_INCREMENT,
  ParentID varchar(50) NOT NULL DEFAULT '',
  Title varchar(100) NOT NULL DEFAULT '',
  WebName_EN varchar(100) NULL,
  Perms varchar(200) NULL,
  PRIMARY KEY (ID)
) DEFAULT CHARSET=utf8mb4;

-- 种子数据：启动所需的车场，及超级管理员 001（密码 123456）
INSERT INTO Park (name, addr, phone, PMSID) VALUES ('PMS', '127.0.0.1:9000', ':::', 'P0001');
INSERT INTO Employments (uCode, uName, uPwd, isAdmin) VALUES ('001', '管理员', '123456', 1);
