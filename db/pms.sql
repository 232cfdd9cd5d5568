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
  SingaporeUrl VARCHAR(255) NULL,
  username VARCHAR(100) NULL,
  password VARCHAR(100) NULL,
  ImgPath VARCHAR(255) NULL,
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

-- 一级区域（停车区域）；云端按 ParkingAreaID 增改删（Area.Area_Update → AreaKd_ADD_Cloud_Tao）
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
  PRIMARY KEY (id),
  KEY ix_AreaKd1_ParkingAreaID (ParkingAreaID)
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
  IsMaintance int NOT NULL DEFAULT 0,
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
  MUser varchar(50) NULL,
  MTime datetime NULL,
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

-- 二级区域（Area.Area_Update 建立 "Sub"+区域名；areaKd1_id 为所属一级区域 AreaKd1.id）
CREATE TABLE AreaKd2 (
  id int NOT NULL AUTO_INCREMENT,
  areaKd1_id int NOT NULL DEFAULT 0,
  name varchar(50) NOT NULL DEFAULT '',
  maxCarNum int NOT NULL DEFAULT 0,
  curCarNum int NOT NULL DEFAULT 0,
  leaveTm int NOT NULL DEFAULT 0,
  isIn int NOT NULL DEFAULT 0,
  is_valid int NOT NULL DEFAULT 1,
  freeTm int NOT NULL DEFAULT 0,
  ParkID varchar(50) NULL,
  PRIMARY KEY (id),
  KEY ix_AreaKd2_areaKd1_id (areaKd1_id)
) DEFAULT CHARSET=utf8mb4;

-- 区域车位信息（每个一级区域一行，areaId 为 AreaKd1.id；AreaByParkingSpace_ADD_Cloud_WBM 增改）
CREATE TABLE ParkingSpace (
  id int NOT NULL AUTO_INCREMENT,
  areaId int NOT NULL,
  totalNum int NOT NULL DEFAULT 0,
  totalUseNum int NOT NULL DEFAULT 0,
  oilNum int NOT NULL DEFAULT 0,
  oilUseNum int NOT NULL DEFAULT 0,
  status int NOT NULL DEFAULT 1,
  extend varchar(200) NULL,
  extend1 varchar(200) NULL,
  PRIMARY KEY (id),
  UNIQUE KEY ux_ParkingSpace_areaId (areaId)
) DEFAULT CHARSET=utf8mb4;

-- 区域分组（areaKd1_ids 为组内一级区域ID，逗号分隔）
CREATE TABLE AreakdGroup (
  id int NOT NULL AUTO_INCREMENT,
  name varchar(50) NOT NULL DEFAULT '',
  areaKd1_ids varchar(500) NULL,
  state int NOT NULL DEFAULT 1,
  PRIMARY KEY (id)
) DEFAULT CHARSET=utf8mb4;

-- 一级费率（普通收费规则组）：云端按 RateOneID 新增或更新；区域费率ID "1"+id 指向它
CREATE TABLE RateInfoList1 (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  name VARCHAR(50) NOT NULL DEFAULT '',
  promotion FLOAT NOT NULL DEFAULT 1,
  freeTm INT NOT NULL DEFAULT 0,
  fstDayMon FLOAT NOT NULL DEFAULT 0,
  thenDayMon FLOAT NOT NULL DEFAULT 0,
  maxMon FLOAT NOT NULL DEFAULT 0,
  isMaxMon INT NOT NULL DEFAULT 0,
  isForBuss INT NOT NULL DEFAULT 0,
  isMutiTm INT NOT NULL DEFAULT 0,
  Status INT NOT NULL DEFAULT 1,
  RateOneID VARCHAR(50) NULL,
  calWithFirstPeriod INT NOT NULL DEFAULT 0,
  freeTimeCalType INT NOT NULL DEFAULT 0,
  timePoint VARCHAR(20) NULL,
  ParkID VARCHAR(50) NULL,
  UNIQUE KEY uk_RateInfoList1_RateOneID (RateOneID)
) DEFAULT CHARSET=utf8mb4;

-- 二级费率（一级费率下的时段，rate1_id = RateInfoList1.id；bgnTm/overTm 存 'HH:mm:ss' 文本，计费代码用 Convert.ToDateTime/TimeSpan.Parse 读）
CREATE TABLE RateInfoList2 (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  rate1_id INT NOT NULL DEFAULT 0,
  RateOneID VARCHAR(50) NULL,
  bgnTm VARCHAR(20) NOT NULL DEFAULT '00:00:00',
  overTm VARCHAR(20) NOT NULL DEFAULT '23:59:59',
  baseTm INT NOT NULL DEFAULT 0,
  baseMon FLOAT NOT NULL DEFAULT 0,
  addTm INT NOT NULL DEFAULT 0,
  addMon FLOAT NOT NULL DEFAULT 0,
  addTwoTm INT NOT NULL DEFAULT 0,
  addTwoMon FLOAT NOT NULL DEFAULT 0,
  isMaxMon INT NOT NULL DEFAULT 0,
  maxMon FLOAT NOT NULL DEFAULT 0,
  freeTime INT NULL,
  Status INT NOT NULL DEFAULT 1,
  KEY ix_RateInfoList2_rate1_id (rate1_id)
) DEFAULT CHARSET=utf8mb4;

-- 一级特殊费率：云端按 RateOneID 新增或更新；区域费率ID "2"+id 指向它
CREATE TABLE SpecialRateInfoOne (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  name VARCHAR(50) NOT NULL DEFAULT '',
  freeTm INT NOT NULL DEFAULT 0,
  fstDayMon FLOAT NOT NULL DEFAULT 0,
  thenDayMon FLOAT NOT NULL DEFAULT 0,
  isForBuss INT NOT NULL DEFAULT 0,
  promotion FLOAT NOT NULL DEFAULT 1,
  RateOneID VARCHAR(50) NULL,
  Status INT NOT NULL DEFAULT 1,
  ParkID VARCHAR(50) NULL,
  UNIQUE KEY uk_SpecialRateInfoOne_RateOneID (RateOneID)
) DEFAULT CHARSET=utf8mb4;

-- 二级特殊费率（father_id = SpecialRateInfoOne.id，按 perOrder 依次为每段时长 perTm 及金额 perMon）
CREATE TABLE SpecialRateOneConnInfo (
  id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  father_id INT NOT NULL DEFAULT 0,
  perOrder INT NOT NULL DEFAULT 0,
  perTm INT NOT NULL DEFAULT 0,
  perMon FLOAT NOT NULL DEFAULT 0,
  RateOneId VARCHAR(50) NULL,
  KEY ix_SpecialRateOneConnInfo_father_id (father_id)
) DEFAULT CHARSET=utf8mb4;

-- 节假日设置（每个车场每个日期一行，theDay 为 yyyy-MM-dd）
CREATE TABLE FeteDayInfo (
  id int NOT NULL AUTO_INCREMENT PRIMARY KEY,
  name varchar(50) NOT NULL DEFAULT '',
  theDay varchar(10) NOT NULL DEFAULT '',
  Discount decimal(10,2) NOT NULL DEFAULT 0,
  ParkID varchar(50) NOT NULL DEFAULT '',
  KEY ix_FeteDayInfo_theDay (theDay, ParkID)
) DEFAULT CHARSET=utf8mb4;

-- 双休日（休息日）设置（每个车场一行，Monday…Sunday：1 休息日，0 工作日）
CREATE TABLE RestDayInfo (
  id int NOT NULL AUTO_INCREMENT PRIMARY KEY,
  RestID varchar(50) NOT NULL DEFAULT '',
  ParkID varchar(50) NOT NULL DEFAULT '',
  Monday int NOT NULL DEFAULT 0,
  Tuesday int NOT NULL DEFAULT 0,
  Wednesday int NOT NULL DEFAULT 0,
  Thursday int NOT NULL DEFAULT 0,
  Friday int NOT NULL DEFAULT 0,
  Saturday int NOT NULL DEFAULT 0,
  Sunday int NOT NULL DEFAULT 0,
  KEY ix_RestDayInfo_ParkID (ParkID)
) DEFAULT CHARSET=utf8mb4;

-- 原因设置（按原因类型分组的说明文字）
CREATE TABLE ReasonInfo (
  id int NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Reason varchar(200) NOT NULL DEFAULT '',
  ReasonType varchar(50) NOT NULL DEFAULT '',
  KEY ix_ReasonInfo_ReasonType (ReasonType)
) DEFAULT CHARSET=utf8mb4;

-- 用户类型（特殊计费：平日、节假日、双休日费率，费率编号首位为标识）
CREATE TABLE UserType (
  UserTypeID varchar(50) NOT NULL PRIMARY KEY,
  name varchar(50) NOT NULL DEFAULT '',
  rateId varchar(50) NOT NULL DEFAULT '',
  feteDay_rateId varchar(50) NOT NULL DEFAULT '',
  restDay_rateId varchar(50) NOT NULL DEFAULT ''
) DEFAULT CHARSET=utf8mb4;

-- 特殊计费用户类型（每笔交易）
CREATE TABLE TempDealUserTypeInfo (
  id int NOT NULL AUTO_INCREMENT PRIMARY KEY,
  cd_id varchar(50) NOT NULL DEFAULT '',
  serialNum varchar(50) NOT NULL DEFAULT '',
  userType int NOT NULL DEFAULT 0,
  value varchar(100) NOT NULL DEFAULT '',
  AddMsg1 varchar(100) NOT NULL DEFAULT '',
  AddMsg2 varchar(100) NOT NULL DEFAULT '',
  AddMsg3 varchar(100) NOT NULL DEFAULT '',
  KEY ix_TempDealUserTypeInfo_serialNum (serialNum)
) DEFAULT CHARSET=utf8mb4;

-- 人员模块权限信息（每个权限串每位一个权限，'1' 为有权限；EmploymentsPro 新增/修改员工时写入，UserAccess 读 dayCash）
CREATE TABLE EmploymentPowInfo (
  uCode varchar(50) NOT NULL,
  sysMsg varchar(50) NOT NULL DEFAULT '',
  hardwareMsg varchar(50) NOT NULL DEFAULT '',
  businessMsg varchar(50) NOT NULL DEFAULT '',
  areaMsg varchar(50) NOT NULL DEFAULT '',
  userMsg varchar(50) NOT NULL DEFAULT '',
  nowConsumeMsg varchar(50) NOT NULL DEFAULT '',
  hisConsumeMsg varchar(50) NOT NULL DEFAULT '',
  doLogMsg varchar(50) NOT NULL DEFAULT '',
  dayCash varchar(50) NOT NULL DEFAULT '',
  dataMng varchar(50) NOT NULL DEFAULT '',
  special varchar(50) NOT NULL DEFAULT '',
  PRIMARY KEY (uCode)
) DEFAULT CHARSET=utf8mb4;

-- 权限组（ParkPmtBusiness）
CREATE TABLE ParkPmt (
  id int NOT NULL AUTO_INCREMENT,
  name varchar(50) NOT NULL DEFAULT '',
  remark varchar(200) NOT NULL DEFAULT '',
  PRIMARY KEY (id)
) DEFAULT CHARSET=utf8mb4;

-- 员工角色（EmpRoleBusiness；Employments.uRole_id 引用 id，pmtId 引用 ParkPmt.id）
CREATE TABLE EmpRole (
  id int NOT NULL AUTO_INCREMENT,
  name varchar(50) NOT NULL DEFAULT '',
  pmtId int NOT NULL DEFAULT 0,
  remark varchar(200) NOT NULL DEFAULT '',
  PRIMARY KEY (id),
  KEY ix_EmpRole_pmtId (pmtId)
) DEFAULT CHARSET=utf8mb4;

-- 收费员平台（TerraceType=1）的网页菜单，列同 WebPower
CREATE TABLE WebPower_Cashier (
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
  IsMaintance int NOT NULL DEFAULT 0,
  PRIMARY KEY (Id)
) DEFAULT CHARSET=utf8mb4;

-- 收费员平台（TerraceType=1）的网页角色，列同 WebPower_Role（RolePages 引用 WebPower_Cashier.Id）
CREATE TABLE WebPower_Role_Cashier (
  ID int NOT NULL AUTO_INCREMENT,
  RoleID varchar(50) NOT NULL,
  RoleName varchar(100) NOT NULL DEFAULT '',
  RolePages text NULL,
  RolePages_m text NULL,
  RolePages_Rpt text NULL,
  Status int NOT NULL DEFAULT 1,
  MUser varchar(50) NULL,
  MTime datetime NULL,
  PRIMARY KEY (ID),
  KEY ix_WebPower_Role_Cashier_RoleID (RoleID)
) DEFAULT CHARSET=utf8mb4;

-- 登录日志（UserAccess 登录/退出写入，LogsSqlHandle.AddLoninLog）
CREATE TABLE LoginLog (
  id int NOT NULL AUTO_INCREMENT,
  uCode varchar(50) NOT NULL DEFAULT '',
  theAction varchar(200) NOT NULL DEFAULT '',
  doTm datetime NOT NULL,
  PRIMARY KEY (id),
  KEY ix_LoginLog_doTm (doTm)
) DEFAULT CHARSET=utf8mb4;

-- 入口出票设备设置（每个入口设备一行）
CREATE TABLE TckOutInfo (
  devAdr varchar(50) NOT NULL,
  devName varchar(100) NOT NULL DEFAULT '',
  ParkID varchar(50) NOT NULL DEFAULT '',
  tckType int NOT NULL DEFAULT 0,
  ticketID int NOT NULL DEFAULT 0,
  Status int NOT NULL DEFAULT 1,
  PRIMARY KEY (devAdr)
) DEFAULT CHARSET=utf8mb4;

-- 出口收票设备设置（每个出口设备一行）
CREATE TABLE TckInInfo (
  devAdr varchar(50) NOT NULL,
  devName varchar(100) NOT NULL DEFAULT '',
  ParkID varchar(50) NOT NULL DEFAULT '',
  tckType int NOT NULL DEFAULT 0,
  slipID int NOT NULL DEFAULT 0,
  Status int NOT NULL DEFAULT 1,
  PRIMARY KEY (devAdr)
) DEFAULT CHARSET=utf8mb4;

-- LED控制卡（addStr1 为LED类型，addStr2 为名称/所属设备地址）
CREATE TABLE ControlCard (
  CardAddress int NOT NULL AUTO_INCREMENT,
  CardType int NOT NULL DEFAULT 0,
  CommunicationMode int NOT NULL DEFAULT 0,
  IpAddress varchar(50) NOT NULL DEFAULT '',
  NetPort int NOT NULL DEFAULT 0,
  SerialBaud varchar(100) NOT NULL DEFAULT '',
  ScreemHeight int NOT NULL DEFAULT 0,
  ScreemWidth int NOT NULL DEFAULT 0,
  addStr1 varchar(50) NOT NULL DEFAULT '',
  addStr2 varchar(100) NOT NULL DEFAULT '',
  ParkID varchar(50) NOT NULL DEFAULT '',
  PRIMARY KEY (CardAddress)
) DEFAULT CHARSET=utf8mb4;

-- LED车位显示屏分区（area 为一级区域 AreaKd1.id，cardAdr 为 ControlCard.CardAddress）
CREATE TABLE LEDInfo (
  id int NOT NULL AUTO_INCREMENT,
  name varchar(100) NOT NULL DEFAULT '',
  cardAdr int NOT NULL DEFAULT 0,
  screeHeight int NOT NULL DEFAULT 0,
  screeWidth int NOT NULL DEFAULT 0,
  x_index int NOT NULL DEFAULT 0,
  y_index int NOT NULL DEFAULT 0,
  area varchar(50) NOT NULL DEFAULT '0',
  direction int NOT NULL DEFAULT 0,
  PRIMARY KEY (id),
  KEY ix_LEDInfo_cardAdr (cardAdr)
) DEFAULT CHARSET=utf8mb4;

-- 车道LED显示文字（按显示类型与停车场各一行）
CREATE TABLE LedDevInfo (
  id int NOT NULL AUTO_INCREMENT,
  showType varchar(20) NOT NULL DEFAULT '',
  inWord varchar(200) NOT NULL DEFAULT '',
  outWord varchar(200) NOT NULL DEFAULT '',
  payWord varchar(200) NOT NULL DEFAULT '',
  thirdWord varchar(200) NOT NULL DEFAULT '',
  ParkID varchar(50) NOT NULL DEFAULT '',
  PRIMARY KEY (id),
  UNIQUE KEY ux_LedDevInfo_type_park (showType, ParkID)
) DEFAULT CHARSET=utf8mb4;

-- 缴费机/系统配置（每次保存新增一行，id 最大的一行为当前配置）
CREATE TABLE ConfigurationInfo (
  id int NOT NULL AUTO_INCREMENT,
  OperatTime int NOT NULL DEFAULT 0,
  LedNormal varchar(500) NOT NULL DEFAULT '',
  LedMaintain varchar(500) NOT NULL DEFAULT '',
  AdvertisContent varchar(1000) NOT NULL DEFAULT '',
  LostTicMoney varchar(50) NOT NULL DEFAULT '',
  addmsg1 varchar(200) NOT NULL DEFAULT '',
  addmsg2 varchar(200) NOT NULL DEFAULT '',
  ExchangRate varchar(50) NOT NULL DEFAULT '',
  addmsg4 varchar(200) NOT NULL DEFAULT '',
  addmsg5 varchar(200) NOT NULL DEFAULT '',
  addmsg6 varchar(200) NOT NULL DEFAULT '',
  CashOut01Warn int NOT NULL DEFAULT 0,
  CashOut05Warn int NOT NULL DEFAULT 0,
  CashOut02Warn int NOT NULL DEFAULT 0,
  CashOut1Warn int NOT NULL DEFAULT 0,
  CashOut5Warn int NOT NULL DEFAULT 0,
  BillCountWarn int NOT NULL DEFAULT 0,
  CoinInCountWarn int NOT NULL DEFAULT 0,
  CashOut01Alarm int NOT NULL DEFAULT 0,
  CashOut05Alarm int NOT NULL DEFAULT 0,
  CashOut02Alarm int NOT NULL DEFAULT 0,
  CashOut1Alarm int NOT NULL DEFAULT 0,
  CashOut5Alarm int NOT NULL DEFAULT 0,
  BillCountAlarm int NOT NULL DEFAULT 0,
  CoinInCountAlarm int NOT NULL DEFAULT 0,
  PRIMARY KEY (id)
) DEFAULT CHARSET=utf8mb4;

-- 邮件设置
CREATE TABLE EmailInfo (
  id int NOT NULL AUTO_INCREMENT,
  SenderAddress varchar(200) NOT NULL DEFAULT '',
  SenderUserName varchar(200) NOT NULL DEFAULT '',
  SenderPwd varchar(200) NOT NULL DEFAULT '',
  RecipientAddress varchar(1000) NOT NULL DEFAULT '',
  CCAddress varchar(1000) NOT NULL DEFAULT '',
  MailSubject varchar(500) NOT NULL DEFAULT '',
  MailContent text NULL,
  MailAttachments varchar(1000) NOT NULL DEFAULT '',
  PRIMARY KEY (id)
) DEFAULT CHARSET=utf8mb4;

-- 优免券代码前缀
CREATE TABLE DiscountFormat (
  id int NOT NULL AUTO_INCREMENT,
  DiscountHead1 varchar(50) NOT NULL DEFAULT '',
  DiscountHead2 varchar(50) NOT NULL DEFAULT '',
  DiscountHead3 varchar(50) NOT NULL DEFAULT '',
  DiscountHead4 varchar(50) NOT NULL DEFAULT '',
  DiscountHead5 varchar(50) NOT NULL DEFAULT '',
  DiscountHead6 varchar(50) NOT NULL DEFAULT '',
  DiscountHead7 varchar(50) NOT NULL DEFAULT '',
  DiscountHead8 varchar(50) NOT NULL DEFAULT '',
  DiscountHead9 varchar(50) NOT NULL DEFAULT '',
  DiscountHead10 varchar(50) NOT NULL DEFAULT '',
  PRIMARY KEY (id)
) DEFAULT CHARSET=utf8mb4;

-- 收费小票打印模板（slipType：0 临卡，1 月租）
CREATE TABLE SlipFormation (
  slipID int NOT NULL AUTO_INCREMENT,
  slipName varchar(100) NOT NULL DEFAULT '',
  devType varchar(50) NOT NULL DEFAULT '',
  slipType int NOT NULL DEFAULT 0,
  sliptHead1 varchar(200) NOT NULL DEFAULT '',
  sliptHead2 varchar(200) NOT NULL DEFAULT '',
  slipTicketNoTitle varchar(100) NOT NULL DEFAULT '',
  slipEntryTmTitle varchar(100) NOT NULL DEFAULT '',
  slipExpirationTmTitle varchar(100) NOT NULL DEFAULT '',
  slipStayTmTitle varchar(100) NOT NULL DEFAULT '',
  slipTotalPayTitle varchar(100) NOT NULL DEFAULT '',
  slipWebSiteTitle varchar(100) NOT NULL DEFAULT '',
  slipWebSiteContent varchar(200) NOT NULL DEFAULT '',
  addMsg1 varchar(200) NOT NULL DEFAULT '',
  addMsg2 varchar(200) NOT NULL DEFAULT '',
  addMsg3 varchar(200) NOT NULL DEFAULT '',
  informationContent varchar(500) NOT NULL DEFAULT '',
  Gst varchar(100) NOT NULL DEFAULT '',
  InclusiveGST varchar(100) NOT NULL DEFAULT '',
  PRIMARY KEY (slipID)
) DEFAULT CHARSET=utf8mb4;

-- 入场票据打印模板（ticketType：0 普通入场票）
CREATE TABLE TicketFormat (
  ticketID int NOT NULL AUTO_INCREMENT,
  ticketName varchar(100) NOT NULL DEFAULT '',
  devType varchar(50) NOT NULL DEFAULT '',
  ticketType int NOT NULL DEFAULT 0,
  ticketHead1 varchar(200) NOT NULL DEFAULT '',
  ticketHead2 varchar(200) NOT NULL DEFAULT '',
  ticketNoTitle varchar(100) NOT NULL DEFAULT '',
  ticketEntryTmTitle varchar(100) NOT NULL DEFAULT '',
  ticketCarNoTitle varchar(100) NOT NULL DEFAULT '',
  informationContent varchar(500) NOT NULL DEFAULT '',
  addMsg1 varchar(200) NOT NULL DEFAULT '',
  addMsg2 varchar(200) NOT NULL DEFAULT '',
  addMsg3 varchar(200) NOT NULL DEFAULT '',
  PRIMARY KEY (ticketID)
) DEFAULT CHARSET=utf8mb4;

-- 票号计数与小票设置（单行：tckNum 票号计数，imageAdr 图片目录，discountNum 优惠券号计数）
CREATE TABLE InitTktInfo (
  id int NOT NULL AUTO_INCREMENT,
  code varchar(50) NOT NULL DEFAULT '',
  tckNum int NOT NULL DEFAULT 0,
  imageAdr varchar(500) NOT NULL DEFAULT '',
  isStat int NOT NULL DEFAULT 0,
  discountNum int NOT NULL DEFAULT 0,
  currencySymbol varchar(20) NOT NULL DEFAULT '',
  PRIMARY KEY (id)
) DEFAULT CHARSET=utf8mb4;

-- 车道设备（devAdr 为设备地址；AreaId 为二级区域 AreaKd2.id，areaKd1_id 为一级区域 AreaKd1.id；devTag：出票机/1 入口，验票机/2 出口）
CREATE TABLE DevConnDevInfo (
  id int NOT NULL AUTO_INCREMENT,
  devAdr varchar(50) NOT NULL,
  devName varchar(100) NOT NULL DEFAULT '',
  devTag varchar(50) NOT NULL DEFAULT '',
  devWay varchar(50) NOT NULL DEFAULT '',
  devwayId int NOT NULL DEFAULT 0,
  devStatus int NOT NULL DEFAULT 0,
  Status int NOT NULL DEFAULT 1,
  AreaId int NOT NULL DEFAULT 0,
  areaKd1_id int NOT NULL DEFAULT 0,
  areaName varchar(50) NOT NULL DEFAULT '',
  ParkingAreaID varchar(50) NOT NULL DEFAULT '',
  ParkID varchar(50) NOT NULL DEFAULT '',
  tckDevAdr varchar(50) NOT NULL DEFAULT '',
  cdDevAdr varchar(50) NOT NULL DEFAULT '',
  ServerPC varchar(50) NOT NULL DEFAULT '',
  ClientPC varchar(50) NOT NULL DEFAULT '',
  DevIP varchar(50) NOT NULL DEFAULT '',
  AlarmIP varchar(50) NOT NULL DEFAULT '',
  BackUpCameraIP varchar(50) NOT NULL DEFAULT '',
  ETCIP varchar(50) NOT NULL DEFAULT '',
  callIp varchar(50) NOT NULL DEFAULT '',
  InternetModuleID varchar(100) NOT NULL DEFAULT '',
  HealthCode_Id varchar(100) NOT NULL DEFAULT '',
  cameraType varchar(50) NOT NULL DEFAULT '',
  cameraUserName varchar(50) NOT NULL DEFAULT '',
  cameraPassword varchar(100) NOT NULL DEFAULT '',
  CameraSerialno varchar(100) NOT NULL DEFAULT '',
  PRIMARY KEY (id),
  UNIQUE KEY ux_DevConnDevInfo_devAdr (devAdr),
  KEY ix_DevConnDevInfo_AreaId (AreaId),
  KEY ix_DevConnDevInfo_areaKd1_id (areaKd1_id)
) DEFAULT CHARSET=utf8mb4;

-- 设备故障信息
CREATE TABLE FaultMsg (
  id int NOT NULL AUTO_INCREMENT,
  devAdr varchar(50) NOT NULL DEFAULT '',
  faultType varchar(50) NOT NULL DEFAULT '',
  faultMsg varchar(500) NOT NULL DEFAULT '',
  faultTm datetime NOT NULL,
  PRIMARY KEY (id),
  KEY ix_FaultMsg_devAdr_tm (devAdr, faultTm)
) DEFAULT CHARSET=utf8mb4;

-- 开闸关联：管理PC（pcAdr）可开闸的设备（devAdr）
CREATE TABLE DevSetting (
  id int NOT NULL AUTO_INCREMENT,
  devAdr varchar(50) NOT NULL DEFAULT '',
  pcAdr varchar(50) NOT NULL DEFAULT '',
  status int NOT NULL DEFAULT 1,
  PRIMARY KEY (id),
  KEY ix_DevSetting_devAdr (devAdr),
  KEY ix_DevSetting_pcAdr (pcAdr)
) DEFAULT CHARSET=utf8mb4;

-- ETC读写器IP设置（设备 ↔ 管理PC ↔ 读写器IP）
CREATE TABLE ETC (
  id int NOT NULL AUTO_INCREMENT,
  devAdr varchar(50) NOT NULL DEFAULT '',
  pcAdr varchar(50) NOT NULL DEFAULT '',
  devIP varchar(50) NOT NULL DEFAULT '',
  videoCode varchar(50) NOT NULL DEFAULT '',
  status int NOT NULL DEFAULT 1,
  PRIMARY KEY (id),
  UNIQUE KEY ux_ETC_dev_pc (devAdr, pcAdr)
) DEFAULT CHARSET=utf8mb4;

-- 管理端/客户端PC（devCom 为PC的IP，readCdDev 为通讯服务器 地址:端口，videoModel 0 为服务端）
CREATE TABLE PcInfo (
  id int NOT NULL AUTO_INCREMENT,
  pcAdr varchar(50) NOT NULL,
  pcName varchar(100) NOT NULL DEFAULT '',
  LEDCom varchar(50) NOT NULL DEFAULT '',
  devCom varchar(50) NOT NULL DEFAULT '',
  readCdCom varchar(50) NOT NULL DEFAULT '',
  readCdDev varchar(100) NOT NULL DEFAULT '',
  videoModel int NOT NULL DEFAULT 0,
  ReadCitizenCom varchar(50) NOT NULL DEFAULT '',
  ReadICCom varchar(50) NOT NULL DEFAULT '',
  hasTckIn int NOT NULL DEFAULT 0,
  tckInOffline int NOT NULL DEFAULT 0,
  ParkID varchar(50) NOT NULL DEFAULT '',
  DevType varchar(50) NOT NULL DEFAULT '',
  PRIMARY KEY (id),
  UNIQUE KEY ux_PcInfo_pcAdr_park (pcAdr, ParkID),
  KEY ix_PcInfo_devCom (devCom)
) DEFAULT CHARSET=utf8mb4;

-- 客户端类型对应的型号（客户端自动获取型号）
CREATE TABLE DevTypeModel (
  id int NOT NULL AUTO_INCREMENT,
  clientType varchar(50) NOT NULL,
  Model varchar(100) NOT NULL DEFAULT '',
  PRIMARY KEY (id),
  UNIQUE KEY ux_DevTypeModel_clientType (clientType)
) DEFAULT CHARSET=utf8mb4;

-- 车牌识别相机 ↔ PC 关联（msg 为关联PC的 pcAdr，CameraSerialno 小写）
CREATE TABLE PcPlateIdentify (
  id int NOT NULL AUTO_INCREMENT,
  videoCode varchar(50) NOT NULL DEFAULT '',
  devAdr varchar(50) NOT NULL DEFAULT '',
  devIP varchar(50) NOT NULL DEFAULT '',
  msg varchar(50) NOT NULL DEFAULT '',
  CameraSerialno varchar(100) NOT NULL DEFAULT '',
  status int NOT NULL DEFAULT 1,
  DownTime datetime NULL,
  PRIMARY KEY (id),
  KEY ix_PcPlateIdentify_devAdr (devAdr),
  KEY ix_PcPlateIdentify_devIP (devIP)
) DEFAULT CHARSET=utf8mb4;

-- PC ↔ 视频通道 ↔ 设备 关联
CREATE TABLE PcVideoConnDev (
  id int NOT NULL AUTO_INCREMENT,
  pcAdr varchar(50) NOT NULL DEFAULT '',
  videoCode varchar(50) NOT NULL DEFAULT '',
  devAdr varchar(50) NOT NULL DEFAULT '',
  state int NOT NULL DEFAULT 1,
  PRIMARY KEY (id),
  KEY ix_PcVideoConnDev_pcAdr (pcAdr),
  KEY ix_PcVideoConnDev_devAdr (devAdr)
) DEFAULT CHARSET=utf8mb4;

-- 信道检测器（hasCar：信道中是否有车）
CREATE TABLE ChCtrlInfo (
  id int NOT NULL AUTO_INCREMENT,
  devAdr varchar(50) NOT NULL DEFAULT '',
  ctrlAdr varchar(50) NOT NULL DEFAULT '',
  ctrlName varchar(100) NOT NULL DEFAULT '',
  hasCar int NOT NULL DEFAULT 0,
  status int NOT NULL DEFAULT 1,
  PRIMARY KEY (id),
  KEY ix_ChCtrlInfo_devAdr (devAdr)
) DEFAULT CHARSET=utf8mb4;

-- 车道限行设置（各卡类 1 禁止通行，0 允许）
CREATE TABLE DevLimitInfo (
  DevAdr varchar(50) NOT NULL,
  TempCard int NOT NULL DEFAULT 0,
  MonthCard int NOT NULL DEFAULT 0,
  AddMonCard int NOT NULL DEFAULT 0,
  ETCCard int NOT NULL DEFAULT 0,
  NumCard int NOT NULL DEFAULT 0,
  BusinessCard int NOT NULL DEFAULT 0,
  PRIMARY KEY (DevAdr)
) DEFAULT CHARSET=utf8mb4;

-- 区域小票设置（AreaID 为 AreaKd1.id，SlipID 为小票格式 SlipFormation.slipID）
CREATE TABLE AreaSlipSetting (
  ID int NOT NULL AUTO_INCREMENT,
  ASID varchar(50) NOT NULL DEFAULT '',
  AreaID int NOT NULL DEFAULT 0,
  SlipID int NOT NULL DEFAULT 0,
  ParkID varchar(50) NOT NULL DEFAULT '',
  PRIMARY KEY (ID),
  KEY ix_AreaSlipSetting_ASID (ASID)
) DEFAULT CHARSET=utf8mb4;

-- 通讯设备管理（设备类型、IP、视频IP）
CREATE TABLE CommunicateDevManager (
  id int NOT NULL AUTO_INCREMENT,
  devAdr varchar(50) NOT NULL,
  devName varchar(100) NOT NULL DEFAULT '',
  devType varchar(50) NOT NULL DEFAULT '',
  IP varchar(50) NOT NULL DEFAULT '',
  VedioIP varchar(50) NOT NULL DEFAULT '',
  status int NOT NULL DEFAULT 1,
  PRIMARY KEY (id),
  UNIQUE KEY ux_CommunicateDevManager_devAdr (devAdr)
) DEFAULT CHARSET=utf8mb4;

-- 缴费机（PayStationID 为设备编号；ParkingAreaID 为所属车道设备 DevConnDevInfo.devAdr；State/LastHeartbeat 为终端上报的状态与心跳；IsRegister/Version 为终端注册信息）
CREATE TABLE PayStation (
  id int NOT NULL AUTO_INCREMENT,
  PayStationID varchar(50) NOT NULL,
  Name varchar(100) NOT NULL DEFAULT '',
  SerialNumber varchar(100) NOT NULL DEFAULT '',
  Type varchar(50) NOT NULL DEFAULT '',
  ParkingAreaID varchar(50) NOT NULL DEFAULT '',
  HeartbeatInterval int NOT NULL DEFAULT 60,
  LeaveTm int NOT NULL DEFAULT 0,
  DelState int NOT NULL DEFAULT 0,
  IsCenter int NOT NULL DEFAULT 0,
  DevIP varchar(50) NOT NULL DEFAULT '',
  ParkInfoID varchar(50) NOT NULL DEFAULT '',
  State varchar(50) NOT NULL DEFAULT '',
  StateTm datetime NULL,
  LastHeartbeat datetime NULL,
  IsRegister int NOT NULL DEFAULT 0,
  Version varchar(50) NOT NULL DEFAULT '',
  RegisterTm datetime NULL,
  PRIMARY KEY (id),
  UNIQUE KEY ux_PayStation_PayStationID (PayStationID),
  KEY ix_PayStation_SerialNumber (SerialNumber),
  KEY ix_PayStation_ParkingAreaID (ParkingAreaID)
) DEFAULT CHARSET=utf8mb4;

-- 缴费机故障信息（dealState 1 已处理；emailResult 为故障邮件发送结果）
CREATE TABLE PayStationFaultMsg (
  id int NOT NULL AUTO_INCREMENT,
  PayStationID varchar(50) NOT NULL DEFAULT '',
  moduleName varchar(100) NOT NULL DEFAULT '',
  faultCode varchar(50) NOT NULL DEFAULT '',
  faultMsg varchar(500) NOT NULL DEFAULT '',
  picPath varchar(500) NOT NULL DEFAULT '',
  license varchar(50) NOT NULL DEFAULT '',
  faultTm datetime NOT NULL,
  dealState int NOT NULL DEFAULT 0,
  dealUser varchar(50) NOT NULL DEFAULT '',
  dealDevice varchar(50) NOT NULL DEFAULT '',
  dealTm datetime NULL,
  emailResult varchar(200) NOT NULL DEFAULT '',
  emailTm datetime NULL,
  PRIMARY KEY (id),
  KEY ix_PayStationFaultMsg_station (PayStationID, dealState)
) DEFAULT CHARSET=utf8mb4;

-- 缴费机各项系统设置最近一次更新（下发）的时间，及所用小票/票据格式（每台缴费机一行）
CREATE TABLE PayStationUpdateConfig (
  PayStationID varchar(50) NOT NULL,
  PcInfoTm datetime NULL,
  ConfigurationInfoTm datetime NULL,
  InitTckInfoTm datetime NULL,
  SlipID varchar(50) NOT NULL DEFAULT '',
  SlipFormationTm datetime NULL,
  TicketID varchar(50) NOT NULL DEFAULT '',
  TicketFormatTm datetime NULL,
  ICInitTm datetime NULL,
  DevModuleEnableTm datetime NULL,
  PRIMARY KEY (PayStationID)
) DEFAULT CHARSET=utf8mb4;

-- 缴费机缴费明细
CREATE TABLE PSPayDetail (
  id int NOT NULL AUTO_INCREMENT,
  PayStationID varchar(50) NOT NULL DEFAULT '',
  serialNum varchar(100) NOT NULL DEFAULT '',
  cdId varchar(100) NOT NULL DEFAULT '',
  payType int NOT NULL DEFAULT 0,
  shouldPay decimal(18,2) NOT NULL DEFAULT 0,
  realPay decimal(18,2) NOT NULL DEFAULT 0,
  receiveMon decimal(18,2) NOT NULL DEFAULT 0,
  changeMon decimal(18,2) NOT NULL DEFAULT 0,
  payTm datetime NOT NULL,
  uCode varchar(50) NOT NULL DEFAULT '',
  PRIMARY KEY (id),
  KEY ix_PSPayDetail_station_tm (PayStationID, payTm),
  KEY ix_PSPayDetail_serialNum (serialNum)
) DEFAULT CHARSET=utf8mb4;

-- 缴费项（缴费机上出售的额外收费项目）
CREATE TABLE ExtraPayment (
  id int NOT NULL AUTO_INCREMENT,
  name varchar(100) NOT NULL DEFAULT '',
  price decimal(18,2) NOT NULL DEFAULT 0,
  extend varchar(200) NOT NULL DEFAULT '',
  extend1 varchar(200) NOT NULL DEFAULT '',
  PRIMARY KEY (id)
) DEFAULT CHARSET=utf8mb4;

-- 缴费项缴费记录（devAdr 缴费设备，paymentId 为 ExtraPayment.id，name 为缴费时的项目名称）
CREATE TABLE ExtraPaymentRecord (
  id int NOT NULL AUTO_INCREMENT,
  devAdr varchar(50) NOT NULL DEFAULT '',
  paymentId int NOT NULL DEFAULT 0,
  name varchar(100) NOT NULL DEFAULT '',
  price decimal(18,2) NOT NULL DEFAULT 0,
  userCode varchar(50) NOT NULL DEFAULT '',
  payTm datetime NOT NULL,
  PRIMARY KEY (id),
  KEY ix_ExtraPaymentRecord_dev_user (devAdr, userCode),
  KEY ix_ExtraPaymentRecord_payTm (payTm)
) DEFAULT CHARSET=utf8mb4;

-- 纸币找零箱加钞记录（缴费机 PayStationOpera.AddCashTemp 亦写此表）
CREATE TABLE add_mon_to_cash_out_dev_info_tmp (
  id int NOT NULL AUTO_INCREMENT,
  uCode varchar(50) NOT NULL DEFAULT '',
  devAdr varchar(50) NOT NULL DEFAULT '',
  yuan_1 int NOT NULL DEFAULT 0,
  yuan_5 int NOT NULL DEFAULT 0,
  yuan_10 int NOT NULL DEFAULT 0,
  yuan_20 int NOT NULL DEFAULT 0,
  yuan_50 int NOT NULL DEFAULT 0,
  yuan_100 int NOT NULL DEFAULT 0,
  dealTm datetime NOT NULL,
  dealMon float NOT NULL DEFAULT 0,
  Add_msg varchar(200) NOT NULL DEFAULT '',
  PRIMARY KEY (id),
  KEY ix_add_mon_to_cash_out_dev_user (devAdr, uCode)
) DEFAULT CHARSET=utf8mb4;

-- 硬币找零器加币记录（coinDevAdr 为硬币找零器地址；缴费机 PayStationOpera.AddCoinTemp 亦写此表）
CREATE TABLE add_mon_to_coin_dev_info_tmp (
  id int NOT NULL AUTO_INCREMENT,
  uCode varchar(50) NOT NULL DEFAULT '',
  devAdr varchar(50) NOT NULL DEFAULT '',
  coinDevAdr varchar(50) NOT NULL DEFAULT '',
  Jiao_5 int NOT NULL DEFAULT 0,
  yuan_1 int NOT NULL DEFAULT 0,
  dealTm datetime NOT NULL,
  dealMon float NOT NULL DEFAULT 0,
  Add_msg varchar(200) NOT NULL DEFAULT '',
  PRIMARY KEY (id),
  KEY ix_add_mon_to_coin_dev_user (devAdr, uCode)
) DEFAULT CHARSET=utf8mb4;

-- 纸币收币箱清箱记录
CREATE TABLE clear_cash_in_dev_info_tmp (
  Id int NOT NULL AUTO_INCREMENT,
  uCode varchar(50) NOT NULL DEFAULT '',
  devAdr varchar(50) NOT NULL DEFAULT '',
  yuan_1 int NOT NULL DEFAULT 0,
  yuan_5 int NOT NULL DEFAULT 0,
  yuan_10 int NOT NULL DEFAULT 0,
  yuan_20 int NOT NULL DEFAULT 0,
  yuan_50 int NOT NULL DEFAULT 0,
  yuan_100 int NOT NULL DEFAULT 0,
  yuan_500 int NOT NULL DEFAULT 0,
  dealTm datetime NOT NULL,
  dealMon float NOT NULL DEFAULT 0,
  Add_msg varchar(200) NOT NULL DEFAULT '',
  PRIMARY KEY (Id),
  KEY ix_clear_cash_in_dev_user (devAdr, uCode)
) DEFAULT CHARSET=utf8mb4;

-- 纸币找零箱清箱（减钞）记录（缴费机 PayStationOpera.ClearCashTemp 亦写此表）
CREATE TABLE clear_cash_out_dev_info_tmp (
  id int NOT NULL AUTO_INCREMENT,
  uCode varchar(50) NOT NULL DEFAULT '',
  devAdr varchar(50) NOT NULL DEFAULT '',
  yuan_1 int NOT NULL DEFAULT 0,
  yuan_5 int NOT NULL DEFAULT 0,
  yuan_10 int NOT NULL DEFAULT 0,
  yuan_20 int NOT NULL DEFAULT 0,
  yuan_50 int NOT NULL DEFAULT 0,
  yuan_100 int NOT NULL DEFAULT 0,
  dealTm datetime NOT NULL,
  dealMon float NOT NULL DEFAULT 0,
  Add_msg varchar(200) NOT NULL DEFAULT '',
  PRIMARY KEY (id),
  KEY ix_clear_cash_out_dev_user (devAdr, uCode)
) DEFAULT CHARSET=utf8mb4;

-- 硬币找零器减币（清币）记录
CREATE TABLE clear_coin_dev_info_tmp (
  id int NOT NULL AUTO_INCREMENT,
  uCode varchar(50) NOT NULL DEFAULT '',
  devAdr varchar(50) NOT NULL DEFAULT '',
  coinDevAdr varchar(50) NOT NULL DEFAULT '',
  Jiao_5 int NOT NULL DEFAULT 0,
  yuan_1 int NOT NULL DEFAULT 0,
  dealTm datetime NOT NULL,
  dealMon float NOT NULL DEFAULT 0,
  Add_msg varchar(200) NOT NULL DEFAULT '',
  PRIMARY KEY (id),
  KEY ix_clear_coin_dev_user (devAdr, uCode)
) DEFAULT CHARSET=utf8mb4;

-- 缴费机找零箱当前存量（每台缴费机一行）
CREATE TABLE paystation_now_changecash (
  PayStationID varchar(50) NOT NULL,
  cash_yuan_1 int NOT NULL DEFAULT 0,
  cash_yuan_5 int NOT NULL DEFAULT 0,
  cash_yuan_10 int NOT NULL DEFAULT 0,
  cash_yuan_20 int NOT NULL DEFAULT 0,
  cash_yuan_50 int NOT NULL DEFAULT 0,
  cash_yuan_100 int NOT NULL DEFAULT 0,
  coin_Jiao_5 int NOT NULL DEFAULT 0,
  coin_yuan_1 int NOT NULL DEFAULT 0,
  totalMon decimal(18,2) NOT NULL DEFAULT 0,
  updateTm datetime NOT NULL,
  PRIMARY KEY (PayStationID)
) DEFAULT CHARSET=utf8mb4;

-- 缴费机纳币箱当前存量（每台缴费机一行）
CREATE TABLE paystation_now_receivecash (
  PayStationID varchar(50) NOT NULL,
  cash_yuan_1 int NOT NULL DEFAULT 0,
  cash_yuan_5 int NOT NULL DEFAULT 0,
  cash_yuan_10 int NOT NULL DEFAULT 0,
  cash_yuan_20 int NOT NULL DEFAULT 0,
  cash_yuan_50 int NOT NULL DEFAULT 0,
  cash_yuan_100 int NOT NULL DEFAULT 0,
  cash_yuan_500 int NOT NULL DEFAULT 0,
  coin_Jiao_5 int NOT NULL DEFAULT 0,
  coin_yuan_1 int NOT NULL DEFAULT 0,
  totalMon decimal(18,2) NOT NULL DEFAULT 0,
  updateTm datetime NOT NULL,
  PRIMARY KEY (PayStationID)
) DEFAULT CHARSET=utf8mb4;

-- 缴费机银联支付记录
CREATE TABLE paystation_unionpayinfo (
  id int NOT NULL AUTO_INCREMENT,
  PayStationID varchar(50) NOT NULL DEFAULT '',
  serialNum varchar(100) NOT NULL DEFAULT '',
  TerminalNumber varchar(50) NOT NULL DEFAULT '',
  MerchantNumber varchar(50) NOT NULL DEFAULT '',
  CardNumber varchar(50) NOT NULL DEFAULT '',
  Amount decimal(18,2) NOT NULL DEFAULT 0,
  PosTraceNumber varchar(50) NOT NULL DEFAULT '',
  BatchNumber varchar(50) NOT NULL DEFAULT '',
  ReferenceNo varchar(50) NOT NULL DEFAULT '',
  AuthNumber varchar(50) NOT NULL DEFAULT '',
  TransTm datetime NOT NULL,
  Remark varchar(200) NOT NULL DEFAULT '',
  PRIMARY KEY (id),
  KEY ix_paystation_unionpayinfo_station (PayStationID, TransTm)
) DEFAULT CHARSET=utf8mb4;

-- 币种（主币 isMajor=1，辅币 isMajor=0；currencySymbol 主币存 "符号|前置|税率"，辅币存 "符号|前置"；downDevAdr 已下发的设备地址，逗号分隔）
CREATE TABLE Currency (
  CurrencyID int NOT NULL AUTO_INCREMENT,
  CurrencyName varchar(50) NOT NULL DEFAULT '',
  isMajor int NOT NULL DEFAULT 0,
  exchangeRate decimal(18,4) NOT NULL DEFAULT 1,
  currencySymbol varchar(100) NOT NULL DEFAULT '',
  downDevAdr varchar(1000) NOT NULL DEFAULT '',
  PRIMARY KEY (CurrencyID)
) DEFAULT CHARSET=utf8mb4;

-- 面额（type 'R' 收币 / 'C' 找零；currencyType 纸币/硬币；isAvailable 1 启用；downDevAdr 已下发的设备地址，逗号分隔）
CREATE TABLE Denomination (
  denominationID varchar(50) NOT NULL,
  CurrencyID int NOT NULL,
  type varchar(10) NOT NULL DEFAULT '',
  currencyType varchar(20) NOT NULL DEFAULT '',
  isAvailable int NOT NULL DEFAULT 0,
  denomination decimal(10,2) NOT NULL DEFAULT 0,
  downDevAdr varchar(1000) NOT NULL DEFAULT '',
  PRIMARY KEY (denominationID),
  UNIQUE KEY uq_denomination (CurrencyID, type, currencyType, denomination)
) DEFAULT CHARSET=utf8mb4;

-- 月卡类型（套餐）：id 为月卡的 kd_id，MonKdID 为套餐编号（MK…，Add_Cloud 以此增改）；DownTm 为云端下载时间
CREATE TABLE MonCdKdInfo (
  id int NOT NULL AUTO_INCREMENT,
  name varchar(100) NOT NULL DEFAULT '',
  psbkSta int NOT NULL DEFAULT 0,
  shouldPay float NOT NULL DEFAULT 0,
  months int NOT NULL DEFAULT 0,
  IntervalTm int NOT NULL DEFAULT 0,
  feteDaySta int NOT NULL DEFAULT 0,
  restDaySta int NOT NULL DEFAULT 0,
  MonKdID varchar(50) NOT NULL DEFAULT '',
  Status int NOT NULL DEFAULT 0,
  PaytmType int NOT NULL DEFAULT 0,
  RateId varchar(50) NOT NULL DEFAULT '',
  ClearTag int NOT NULL DEFAULT 0,
  st_tm datetime NULL,
  ov_tm datetime NULL,
  Spaces int NOT NULL DEFAULT 0,
  AlarmMon decimal(10,2) NOT NULL DEFAULT 0,
  LeftMon decimal(10,2) NOT NULL DEFAULT 0,
  AllAddMon decimal(10,2) NOT NULL DEFAULT 0,
  ParkID varchar(50) NOT NULL DEFAULT '',
  LEDShow varchar(200) NOT NULL DEFAULT '',
  LEDVoice varchar(200) NOT NULL DEFAULT '',
  DownTm datetime NULL,
  PRIMARY KEY (id),
  KEY ix_MonCdKdInfo_MonKdID (MonKdID)
) DEFAULT CHARSET=utf8mb4;

-- 月租车基本信息：一行一张月卡（车牌），orderId 为该行订单号（接口的 Id，修改以此为准）；inStatus 场内状态；
-- addMsg2：一车多位时 '1' 为车位已满时入场（按临时车收费），'0' 免费；devTag 0 为待下载白名单；DownTm 为云端下载时间
CREATE TABLE MonCdBscInfo (
  id int NOT NULL AUTO_INCREMENT,
  orderId varchar(50) NOT NULL,
  cdId varchar(50) NOT NULL,
  cdCode varchar(50) NOT NULL DEFAULT '',
  carNum varchar(50) NOT NULL DEFAULT '',
  name varchar(100) NOT NULL DEFAULT '',
  phone varchar(50) NOT NULL DEFAULT '',
  uAddr varchar(200) NOT NULL DEFAULT '',
  uIdCdNum varchar(50) NOT NULL DEFAULT '',
  kd_id int NOT NULL DEFAULT 0,
  MonKdID varchar(50) NOT NULL DEFAULT '',
  st_tm datetime NULL,
  ov_tm datetime NULL,
  devTag int NOT NULL DEFAULT 0,
  isOpen int NOT NULL DEFAULT 1,
  lastDoTm datetime NULL,
  carType varchar(50) NOT NULL DEFAULT '',
  carColor varchar(50) NOT NULL DEFAULT '',
  addMsg1 varchar(200) NOT NULL DEFAULT '',
  addMsg2 varchar(200) NOT NULL DEFAULT '',
  cdTag int NOT NULL DEFAULT 1,
  inStatus varchar(10) NOT NULL DEFAULT 'init',
  Spaces int NOT NULL DEFAULT 1,
  ParkID varchar(50) NOT NULL DEFAULT '',
  allAddMon float NOT NULL DEFAULT 0,
  addMonUserCode varchar(50) NOT NULL DEFAULT '',
  LeftMon decimal(10,2) NOT NULL DEFAULT 0,
  AlarmMon decimal(10,2) NOT NULL DEFAULT 0,
  DownTm datetime NULL,
  PRIMARY KEY (id),
  UNIQUE KEY ux_MonCdBscInfo_orderId (orderId),
  KEY ix_MonCdBscInfo_cdId (cdId),
  KEY ix_MonCdBscInfo_kd_id (kd_id)
) DEFAULT CHARSET=utf8mb4;

-- 一车多位：挂在月卡订单 orderId 下的其他车牌（inStatus 为该车牌场内状态，addMsg2 同 MonCdBscInfo.addMsg2）
CREATE TABLE MonCdOtherPlate (
  id int NOT NULL AUTO_INCREMENT,
  orderId varchar(50) NOT NULL DEFAULT '',
  cdId varchar(50) NOT NULL DEFAULT '',
  othercdId varchar(50) NOT NULL,
  Status int NOT NULL DEFAULT 1,
  inStatus varchar(10) NOT NULL DEFAULT 'init',
  addMsg2 varchar(200) NOT NULL DEFAULT '0',
  ParkID varchar(50) NOT NULL DEFAULT '',
  PRIMARY KEY (id),
  UNIQUE KEY ux_MonCdOtherPlate (orderId, othercdId),
  KEY ix_MonCdOtherPlate_othercdId (othercdId)
) DEFAULT CHARSET=utf8mb4;

-- 月卡（或月卡类型）可用设备/区域：tag 0 为设备，1 为区域
CREATE TABLE MonCdConnDev (
  id int NOT NULL AUTO_INCREMENT,
  cdId varchar(50) NOT NULL,
  devAdr varchar(50) NOT NULL,
  tag int NOT NULL DEFAULT 0,
  PRIMARY KEY (id),
  UNIQUE KEY ux_MonCdConnDev (cdId, devAdr)
) DEFAULT CHARSET=utf8mb4;

-- 储值卡可用设备
CREATE TABLE AddMonCdConnDev (
  id int NOT NULL AUTO_INCREMENT,
  cdId varchar(50) NOT NULL,
  devAdr varchar(50) NOT NULL,
  tag int NOT NULL DEFAULT 0,
  PRIMARY KEY (id),
  UNIQUE KEY ux_AddMonCdConnDev (cdId, devAdr)
) DEFAULT CHARSET=utf8mb4;

-- 月卡限行时段：按月卡类型（kd_id/MonKdID）或按区域规则（RuleId）
CREATE TABLE MonCdLimitTmInfo (
  id int NOT NULL AUTO_INCREMENT,
  kd_id int NOT NULL DEFAULT 0,
  Sunday varchar(200) NOT NULL DEFAULT '',
  Monday varchar(200) NOT NULL DEFAULT '',
  Tuesday varchar(200) NOT NULL DEFAULT '',
  Wednesday varchar(200) NOT NULL DEFAULT '',
  Thursday varchar(200) NOT NULL DEFAULT '',
  Friday varchar(200) NOT NULL DEFAULT '',
  Saturday varchar(200) NOT NULL DEFAULT '',
  LimDay varchar(200) NOT NULL DEFAULT '',
  MonKdID varchar(50) NOT NULL DEFAULT '',
  IsFreeHolidays varchar(10) NOT NULL DEFAULT '0',
  RuleId varchar(50) NOT NULL DEFAULT '',
  ParkID varchar(50) NOT NULL DEFAULT '',
  PRIMARY KEY (id),
  KEY ix_MonCdLimitTmInfo_kd_id (kd_id),
  KEY ix_MonCdLimitTmInfo_RuleId (RuleId)
) DEFAULT CHARSET=utf8mb4;

-- 月卡区域规则：某区域（AreaId = ParkingAreaID）内月卡的收费标准
CREATE TABLE T_PAK_MonthPackageInfo_AreaRule (
  id int NOT NULL AUTO_INCREMENT,
  RuleId varchar(50) NOT NULL,
  RuleName varchar(100) NOT NULL DEFAULT '',
  AreaId varchar(50) NOT NULL DEFAULT '',
  LimitTimeId varchar(50) NOT NULL DEFAULT '',
  ParkId varchar(50) NOT NULL DEFAULT '',
  RateID varchar(50) NOT NULL DEFAULT '',
  HolidayRateID varchar(50) NOT NULL DEFAULT '',
  WeekEndRateID varchar(50) NOT NULL DEFAULT '',
  ParkType int NOT NULL DEFAULT 0,
  MTime varchar(50) NOT NULL DEFAULT '',
  Status int NOT NULL DEFAULT 1,
  MUser varchar(50) NOT NULL DEFAULT '',
  Settle_tag int NOT NULL DEFAULT 0,
  PRIMARY KEY (id),
  UNIQUE KEY ux_T_PAK_MonthPackageInfo_AreaRule (RuleId)
) DEFAULT CHARSET=utf8mb4;

-- 月卡类型与区域规则的关系（packageId = MonCdKdInfo.MonKdID）
CREATE TABLE T_PAK_MonthPackageInfo_ToAreaRule (
  id int NOT NULL AUTO_INCREMENT,
  RuleId varchar(50) NOT NULL,
  packageId varchar(50) NOT NULL,
  PRIMARY KEY (id),
  KEY ix_ToAreaRule_packageId (packageId)
) DEFAULT CHARSET=utf8mb4;

-- 月卡类型可用区域（MonKdID = MonCdKdInfo.MonKdID，AreaId = ParkingAreaID）
CREATE TABLE T_PAK_MonthPackageInfo_Area (
  id int NOT NULL AUTO_INCREMENT,
  MonKdID varchar(50) NOT NULL,
  AreaId varchar(50) NOT NULL,
  PRIMARY KEY (id),
  KEY ix_MonthPackageInfo_Area_MonKdID (MonKdID)
) DEFAULT CHARSET=utf8mb4;

-- 车卡基本信息：所有卡/车牌的总表。cdKdTag：1 临时，2 月租，3 储值；isDown 为黑名单标记（空/0 正常）
CREATE TABLE AllCdInfo (
  id int NOT NULL AUTO_INCREMENT,
  cdId varchar(50) NOT NULL,
  cdKdTag int NOT NULL DEFAULT 1,
  kd_id int NOT NULL DEFAULT 0,
  name varchar(100) NOT NULL DEFAULT '',
  carNum varchar(50) NOT NULL DEFAULT '',
  ParkID varchar(50) NOT NULL DEFAULT '',
  isOpen int NOT NULL DEFAULT 1,
  isDown varchar(10) NOT NULL DEFAULT '0',
  inStatus varchar(10) NOT NULL DEFAULT 'init',
  ParkingAreaID varchar(50) NOT NULL DEFAULT '',
  RoomNo varchar(50) NOT NULL DEFAULT '',
  isCheck int NOT NULL DEFAULT 0,
  ETCStatus varchar(10) NOT NULL DEFAULT '',
  ETCTm datetime NULL,
  lastDoTm datetime NULL,
  PRIMARY KEY (id),
  UNIQUE KEY ux_AllCdInfo (cdId, ParkID),
  KEY ix_AllCdInfo_carNum (carNum)
) DEFAULT CHARSET=utf8mb4;

-- 车辆黑名单/特殊车辆。SpecialClass：1 黑名单，2 特殊车辆（残疾车优惠，Extend2 为优惠费率）；Status：1 有效，0 已移除
CREATE TABLE T_PAK_CarkitBlackList (
  ID int NOT NULL AUTO_INCREMENT,
  BlackID varchar(50) NOT NULL,
  CarkitNo varchar(50) NOT NULL DEFAULT '',
  ParkinglotID varchar(50) NOT NULL DEFAULT '',
  ParkingAreaID varchar(500) NOT NULL DEFAULT '',
  OpreateUser varchar(50) NOT NULL DEFAULT '',
  CTime datetime NULL,
  MTime datetime NULL,
  Remark varchar(500) NOT NULL DEFAULT '',
  Status int NOT NULL DEFAULT 1,
  Extend1 varchar(50) NOT NULL DEFAULT '',
  Extend2 varchar(50) NOT NULL DEFAULT '',
  Extend3 varchar(50) NOT NULL DEFAULT '',
  begin_Time varchar(50) NOT NULL DEFAULT '',
  end_Time varchar(50) NOT NULL DEFAULT '',
  SpecialClass varchar(10) NOT NULL DEFAULT '1',
  record_id varchar(50) NOT NULL DEFAULT '',
  PRIMARY KEY (ID),
  UNIQUE KEY ux_T_PAK_CarkitBlackList_BlackID (BlackID),
  KEY ix_T_PAK_CarkitBlackList_CarkitNo (CarkitNo)
) DEFAULT CHARSET=utf8mb4;

-- 储值卡类型（储值卡 = 增充卡 AddMon）
CREATE TABLE AddMonCdKdInfo (
  id int NOT NULL AUTO_INCREMENT PRIMARY KEY,
  name varchar(50) NOT NULL DEFAULT '',
  psbkSta int NOT NULL DEFAULT 0,
  feteDaySta int NOT NULL DEFAULT 1,
  restDaySta int NOT NULL DEFAULT 1,
  getDiscount decimal(10,4) NOT NULL DEFAULT 1,
  minEntryAmount decimal(10,2) NOT NULL DEFAULT 0,
  KEY ix_AddMonCdKdInfo_name (name)
) DEFAULT CHARSET=utf8mb4;

-- 储值卡基本信息（cdStatus：in 场内，out 场外）
CREATE TABLE AddMonCdBscInfo (
  cdId varchar(50) NOT NULL PRIMARY KEY,
  cdKdId int NOT NULL DEFAULT 0,
  cdNum varchar(50) NOT NULL DEFAULT '',
  name varchar(50) NOT NULL DEFAULT '',
  uIdCdNum varchar(50) NOT NULL DEFAULT '',
  phone varchar(50) NOT NULL DEFAULT '',
  uAddr varchar(200) NOT NULL DEFAULT '',
  carNum varchar(50) NOT NULL DEFAULT '',
  st_tm datetime NULL,
  ov_tm datetime NULL,
  cdStatus varchar(20) NOT NULL DEFAULT 'out',
  allAddMon decimal(12,2) NOT NULL DEFAULT 0,
  allPayMon decimal(12,2) NOT NULL DEFAULT 0,
  leftMon decimal(12,2) NOT NULL DEFAULT 0,
  KEY ix_AddMonCdBscInfo_cdNum (cdNum),
  KEY ix_AddMonCdBscInfo_cdKdId (cdKdId)
) DEFAULT CHARSET=utf8mb4;

-- 储值卡充值记录（临时表）
CREATE TABLE AddMonCdAddMonInfoTemp (
  id int NOT NULL AUTO_INCREMENT PRIMARY KEY,
  cdId varchar(50) NOT NULL DEFAULT '',
  addMon decimal(12,2) NOT NULL DEFAULT 0,
  presentPay decimal(12,2) NOT NULL DEFAULT 0,
  realPay decimal(12,2) NOT NULL DEFAULT 0,
  oddChange decimal(12,2) NOT NULL DEFAULT 0,
  doTag int NOT NULL DEFAULT 0,
  statTag int NOT NULL DEFAULT 0,
  cashierCode varchar(50) NOT NULL DEFAULT '',
  payPcAdr varchar(50) NOT NULL DEFAULT '',
  addTm datetime NULL,
  KEY ix_AddMonCdAddMonInfoTemp_cdId (cdId),
  KEY ix_AddMonCdAddMonInfoTemp_addTm (addTm)
) DEFAULT CHARSET=utf8mb4;

-- 储值卡类型费率段（停车时长 bgnTm~endTm 分钟收 payMon）
CREATE TABLE AddMonCdRateInfo (
  id int NOT NULL AUTO_INCREMENT PRIMARY KEY,
  AddMonKdID int NOT NULL DEFAULT 0,
  bgnTm int NOT NULL DEFAULT 0,
  endTm int NOT NULL DEFAULT 0,
  payMon decimal(10,2) NOT NULL DEFAULT 0,
  KEY ix_AddMonCdRateInfo_kd (AddMonKdID, bgnTm)
) DEFAULT CHARSET=utf8mb4;

-- 计次卡类型
CREATE TABLE NumCdKdInfo (
  id int NOT NULL AUTO_INCREMENT PRIMARY KEY,
  name varchar(50) NOT NULL DEFAULT '',
  psbkSta int NOT NULL DEFAULT 0,
  feteDaySta int NOT NULL DEFAULT 1,
  restDaySta int NOT NULL DEFAULT 1,
  number int NOT NULL DEFAULT 0,
  shouldPay decimal(10,2) NOT NULL DEFAULT 0,
  KEY ix_NumCdKdInfo_name (name)
) DEFAULT CHARSET=utf8mb4;

-- 计次卡基本信息（allNum 剩余次数）
CREATE TABLE NumCdBscInfo (
  cdId varchar(50) NOT NULL PRIMARY KEY,
  kd_id int NOT NULL DEFAULT 0,
  cdCode varchar(50) NOT NULL DEFAULT '',
  name varchar(50) NOT NULL DEFAULT '',
  uIdCdNum varchar(50) NOT NULL DEFAULT '',
  phone varchar(50) NOT NULL DEFAULT '',
  uAddr varchar(200) NOT NULL DEFAULT '',
  carNum varchar(50) NOT NULL DEFAULT '',
  st_tm datetime NULL,
  ov_tm datetime NULL,
  lastDoTm datetime NULL,
  outStatus varchar(20) NOT NULL DEFAULT '',
  inStatus varchar(20) NOT NULL DEFAULT '',
  allAddMon decimal(12,2) NOT NULL DEFAULT 0,
  allNum int NOT NULL DEFAULT 0,
  KEY ix_NumCdBscInfo_cdCode (cdCode),
  KEY ix_NumCdBscInfo_kd_id (kd_id)
) DEFAULT CHARSET=utf8mb4;

-- 注销（删除）的储值卡、计次卡记录（cdType：AddMon / Num），记下操作员
CREATE TABLE CdDelInfo (
  id int NOT NULL AUTO_INCREMENT PRIMARY KEY,
  cdType varchar(20) NOT NULL DEFAULT '',
  cdId varchar(50) NOT NULL DEFAULT '',
  cdCode varchar(50) NOT NULL DEFAULT '',
  name varchar(50) NOT NULL DEFAULT '',
  carNum varchar(50) NOT NULL DEFAULT '',
  leftMon decimal(12,2) NOT NULL DEFAULT 0,
  leftNum int NOT NULL DEFAULT 0,
  cashierCode varchar(50) NOT NULL DEFAULT '',
  delTm datetime NULL,
  KEY ix_CdDelInfo_cdId (cdId)
) DEFAULT CHARSET=utf8mb4;

-- IC 卡初始化全局设置（一行，id=1）
CREATE TABLE ICInitInfo (
  id int NOT NULL PRIMARY KEY,
  cusCode varchar(50) NOT NULL DEFAULT '',
  cusName varchar(100) NOT NULL DEFAULT '',
  sectorNum int NOT NULL DEFAULT 0,
  sectorPwd varchar(50) NOT NULL DEFAULT '',
  updTm datetime NULL
) DEFAULT CHARSET=utf8mb4;

-- 操作员班组
CREATE TABLE ATmWork (
  id int NOT NULL AUTO_INCREMENT PRIMARY KEY,
  name varchar(50) NOT NULL DEFAULT '',
  bgnTm datetime NULL,
  endTm datetime NULL,
  remark varchar(200) NOT NULL DEFAULT '',
  KEY ix_ATmWork_name (name, bgnTm)
) DEFAULT CHARSET=utf8mb4;

-- VIP 卡类型（等级）
CREATE TABLE VIPCdKdInfo (
  id int NOT NULL AUTO_INCREMENT PRIMARY KEY,
  name varchar(50) NOT NULL DEFAULT '',
  Integral int NOT NULL DEFAULT 0,
  discount decimal(10,4) NOT NULL DEFAULT 1,
  KEY ix_VIPCdKdInfo_name (name)
) DEFAULT CHARSET=utf8mb4;

-- VIP 卡基本信息
CREATE TABLE VIPCdBscInfo (
  cdId varchar(50) NOT NULL PRIMARY KEY,
  cdCode varchar(50) NOT NULL DEFAULT '',
  kd_id int NOT NULL DEFAULT 0,
  name varchar(50) NOT NULL DEFAULT '',
  phone varchar(50) NOT NULL DEFAULT '',
  carNum varchar(50) NOT NULL DEFAULT '',
  Integral int NOT NULL DEFAULT 0,
  st_tm datetime NULL,
  ov_tm datetime NULL,
  cdStatus varchar(20) NOT NULL DEFAULT ''
) DEFAULT CHARSET=utf8mb4;

-- 房间类型
CREATE TABLE RoomKdInfo (
  id int NOT NULL AUTO_INCREMENT PRIMARY KEY,
  name varchar(50) NOT NULL DEFAULT '',
  devInfo varchar(200) NOT NULL DEFAULT '',
  price decimal(10,2) NOT NULL DEFAULT 0,
  deposit decimal(10,2) NOT NULL DEFAULT 0
) DEFAULT CHARSET=utf8mb4;

-- 房间信息
CREATE TABLE RoomBscInfo (
  id int NOT NULL AUTO_INCREMENT PRIMARY KEY,
  kd_id int NOT NULL DEFAULT 0,
  roomName varchar(50) NOT NULL DEFAULT '',
  roomStatus varchar(20) NOT NULL DEFAULT '',
  KEY ix_RoomBscInfo_roomName (roomName),
  KEY ix_RoomBscInfo_kd_id (kd_id)
) DEFAULT CHARSET=utf8mb4;

-- 临时卡类型（cdType 渠道类型，rateId 费率，settle_tag 结算标志）
CREATE TABLE TmpCdKdInfo (
  id int NOT NULL AUTO_INCREMENT PRIMARY KEY,
  name varchar(50) NOT NULL DEFAULT '',
  cdType int NOT NULL DEFAULT 0,
  rateId int NOT NULL DEFAULT 0,
  settle_tag int NOT NULL DEFAULT 0,
  remark varchar(200) NOT NULL DEFAULT '',
  KEY ix_TmpCdKdInfo_name (name)
) DEFAULT CHARSET=utf8mb4;

-- 临时卡类型的星期时段限制（云端下发类型时一并写入，每个类型一行）
CREATE TABLE TmpCdKdLimitTmInfo (
  id int NOT NULL AUTO_INCREMENT PRIMARY KEY,
  kd_id int NOT NULL,
  Sunday varchar(200) NOT NULL DEFAULT '',
  Monday varchar(200) NOT NULL DEFAULT '',
  Tuesday varchar(200) NOT NULL DEFAULT '',
  Wednesday varchar(200) NOT NULL DEFAULT '',
  Thursday varchar(200) NOT NULL DEFAULT '',
  Friday varchar(200) NOT NULL DEFAULT '',
  Saturday varchar(200) NOT NULL DEFAULT '',
  LimDay varchar(50) NOT NULL DEFAULT '',
  IsFreeHolidays varchar(10) NOT NULL DEFAULT '',
  UNIQUE KEY ux_TmpCdKdLimitTmInfo_kd_id (kd_id)
) DEFAULT CHARSET=utf8mb4;

-- 临时卡基本信息（cdStatus：空 未用/已初始化，in 场内，out 场外）
CREATE TABLE TmpCdBscInfo (
  id int NOT NULL AUTO_INCREMENT PRIMARY KEY,
  cdId varchar(50) NOT NULL,
  cdCode varchar(50) NOT NULL DEFAULT '',
  kd_id int NOT NULL DEFAULT 0,
  cdStatus varchar(20) NOT NULL DEFAULT '',
  statusTm datetime NULL,
  isOpen int NOT NULL DEFAULT 1,
  cashierCode varchar(50) NOT NULL DEFAULT '',
  addTm datetime NULL,
  UNIQUE KEY ux_TmpCdBscInfo_cdId (cdId),
  KEY ix_TmpCdBscInfo_cdCode (cdCode)
) DEFAULT CHARSET=utf8mb4;

-- 商户（余额与已领优惠券卷数）
CREATE TABLE TradeCompany (
  id int NOT NULL AUTO_INCREMENT PRIMARY KEY,
  code varchar(50) NOT NULL,
  name varchar(100) NOT NULL DEFAULT '',
  phone varchar(50) NOT NULL DEFAULT '',
  address varchar(200) NOT NULL DEFAULT '',
  getDiscount decimal(10,2) NOT NULL DEFAULT 0,
  allAddMon decimal(12,2) NOT NULL DEFAULT 0,
  allPayMon decimal(12,2) NOT NULL DEFAULT 0,
  leftMon decimal(12,2) NOT NULL DEFAULT 0,
  discountReel int NOT NULL DEFAULT 0,
  UNIQUE KEY ux_TradeCompany_code (code)
) DEFAULT CHARSET=utf8mb4;

-- 商户充值临时记录
CREATE TABLE TradeCompanyAddMonTemp (
  id int NOT NULL AUTO_INCREMENT PRIMARY KEY,
  code varchar(50) NOT NULL DEFAULT '',
  addMon decimal(12,2) NOT NULL DEFAULT 0,
  cashierCode varchar(50) NOT NULL DEFAULT '',
  addTm datetime NOT NULL,
  KEY ix_TradeCompanyAddMonTemp_code (code)
) DEFAULT CHARSET=utf8mb4;

-- 商户优惠券卷
CREATE TABLE TradeCompanyDiscountReel (
  id int NOT NULL AUTO_INCREMENT PRIMARY KEY,
  code varchar(50) NOT NULL DEFAULT '',
  drCode varchar(50) NOT NULL DEFAULT '',
  reelNum int NOT NULL DEFAULT 0,
  cashierCode varchar(50) NOT NULL DEFAULT '',
  addTm datetime NOT NULL,
  KEY ix_TradeCompanyDiscountReel_code (code)
) DEFAULT CHARSET=utf8mb4;

-- 优惠券类型（本地券 code='0'；APP 券带折扣码 code、绑定票号 TckCode，Status '0' 可用 '1' 已用 'nouse' 停用）
CREATE TABLE CouponBscInfo (
  id int NOT NULL AUTO_INCREMENT PRIMARY KEY,
  name varchar(100) NOT NULL DEFAULT '',
  SendCompany varchar(100) NOT NULL DEFAULT '',
  Price decimal(10,2) NOT NULL DEFAULT 0,
  Time int NOT NULL DEFAULT 0,
  TotalTime int NOT NULL DEFAULT 0,
  Addmsg2 varchar(50) NOT NULL DEFAULT '',
  Addmsg3 int NOT NULL DEFAULT 0,
  Addmsg4 varchar(50) NOT NULL DEFAULT '',
  Addmsg5 varchar(50) NOT NULL DEFAULT '',
  rateId int NOT NULL DEFAULT 0,
  code varchar(100) NOT NULL DEFAULT '0',
  StartTm datetime NULL,
  EndTm datetime NULL,
  IsFreeAll tinyint(1) NOT NULL DEFAULT 0,
  Status varchar(20) NOT NULL DEFAULT '0',
  TckCode varchar(100) NOT NULL DEFAULT '',
  ParkID varchar(50) NOT NULL DEFAULT '',
  KEY ix_CouponBscInfo_name (name),
  KEY ix_CouponBscInfo_code (code),
  KEY ix_CouponBscInfo_TckCode (TckCode)
) DEFAULT CHARSET=utf8mb4;

-- 打印的优惠券（DiscountRateID 为 CouponBscInfo.id，AddMsg1 为已用次数）
CREATE TABLE DiscountInfo (
  id int NOT NULL AUTO_INCREMENT PRIMARY KEY,
  DiscountRateID int NULL,
  DiscountNumber varchar(100) NOT NULL,
  PrintTm datetime NOT NULL,
  isUsed int NOT NULL DEFAULT 0,
  UseTm datetime NULL,
  Plate varchar(20) NOT NULL DEFAULT '',
  SmTm int NOT NULL DEFAULT 0,
  AddMsg1 varchar(50) NOT NULL DEFAULT '0',
  UNIQUE KEY ux_DiscountInfo_DiscountNumber (DiscountNumber),
  KEY ix_DiscountInfo_DiscountRateID (DiscountRateID),
  KEY ix_DiscountInfo_PrintTm (PrintTm)
) DEFAULT CHARSET=utf8mb4;

-- 优惠券交易临时记录（handleSta：0 未处理，1 已处理）
CREATE TABLE CouponBargainInfoTemp (
  id int NOT NULL AUTO_INCREMENT PRIMARY KEY,
  serialNum varchar(100) NOT NULL DEFAULT '',
  tckCode varchar(100) NOT NULL DEFAULT '',
  name varchar(100) NOT NULL DEFAULT '',
  AddMonId int NOT NULL DEFAULT 0,
  Vipcardid varchar(50) NOT NULL DEFAULT '',
  CouponId int NOT NULL DEFAULT 0,
  CouponNum int NOT NULL DEFAULT 0,
  DealTime datetime NULL,
  Price decimal(10,2) NOT NULL DEFAULT 0,
  TotalMoney decimal(12,2) NOT NULL DEFAULT 0,
  StatTag int NOT NULL DEFAULT 0,
  AddMsg1 varchar(100) NOT NULL DEFAULT '',
  AddMsg2 varchar(100) NOT NULL DEFAULT '',
  AddMsg3 varchar(100) NOT NULL DEFAULT '',
  AddMsg4 varchar(100) NOT NULL DEFAULT '',
  AddMsg5 varchar(100) NOT NULL DEFAULT '',
  handleSta int NOT NULL DEFAULT 0,
  KEY ix_CouponBargainInfoTemp_serialNum (serialNum),
  KEY ix_CouponBargainInfoTemp_AddMonId (AddMonId)
) DEFAULT CHARSET=utf8mb4;

-- 优惠券交易历史记录（每个流水号一条）
CREATE TABLE CouponBargainInfoHis (
  id int NOT NULL AUTO_INCREMENT PRIMARY KEY,
  serialNum varchar(100) NOT NULL,
  tckCode varchar(100) NOT NULL DEFAULT '',
  name varchar(100) NOT NULL DEFAULT '',
  AddMonId int NOT NULL DEFAULT 0,
  Vipcardid varchar(50) NOT NULL DEFAULT '',
  CouponId int NOT NULL DEFAULT 0,
  CouponNum int NOT NULL DEFAULT 0,
  DealTime datetime NULL,
  Price decimal(10,2) NOT NULL DEFAULT 0,
  TotalMoney decimal(12,2) NOT NULL DEFAULT 0,
  StatTag int NOT NULL DEFAULT 0,
  AddMsg1 varchar(100) NOT NULL DEFAULT '',
  AddMsg2 varchar(100) NOT NULL DEFAULT '',
  AddMsg3 varchar(100) NOT NULL DEFAULT '',
  AddMsg4 varchar(100) NOT NULL DEFAULT '',
  AddMsg5 varchar(100) NOT NULL DEFAULT '',
  UNIQUE KEY ux_CouponBargainInfoHis_serialNum (serialNum)
) DEFAULT CHARSET=utf8mb4;

-- 卡操作日志（style 为操作类型 AlarmMessage 的值，carNo 为卡号/类型号）
CREATE TABLE CdUsedLog (
  id int NOT NULL AUTO_INCREMENT PRIMARY KEY,
  uCode varchar(50) NOT NULL DEFAULT '',
  carNo varchar(50) NOT NULL DEFAULT '',
  style int NOT NULL DEFAULT 0,
  doTm datetime NOT NULL,
  KEY ix_CdUsedLog_doTm (doTm)
) DEFAULT CHARSET=utf8mb4;

-- 数据操作日志（同时追加到调用方给出的文本文件）
CREATE TABLE DataOpLog (
  id int NOT NULL AUTO_INCREMENT PRIMARY KEY,
  uName varchar(50) NOT NULL DEFAULT '',
  doTm datetime NOT NULL,
  theAction varchar(500) NOT NULL DEFAULT '',
  KEY ix_DataOpLog_doTm (doTm)
) DEFAULT CHARSET=utf8mb4;

-- 错误日志
CREATE TABLE ErrorInfo (
  id int NOT NULL AUTO_INCREMENT PRIMARY KEY,
  errTm datetime NOT NULL,
  errSource varchar(100) NOT NULL DEFAULT '',
  errMsg varchar(1000) NOT NULL DEFAULT '',
  KEY ix_ErrorInfo_errTm (errTm)
) DEFAULT CHARSET=utf8mb4;

-- 自动收费日志（自动收费设备上线/下线，upOrDown：1 上线，0 下线）
CREATE TABLE UpOrDownInfoTemp (
  id int NOT NULL AUTO_INCREMENT PRIMARY KEY,
  devAdr varchar(50) NOT NULL DEFAULT '',
  devName varchar(100) NOT NULL DEFAULT '',
  upOrDown int NOT NULL DEFAULT 0,
  dealTm datetime NOT NULL,
  remark varchar(500) NOT NULL DEFAULT '',
  KEY ix_UpOrDownInfoTemp_dealTm (dealTm)
) DEFAULT CHARSET=utf8mb4;

-- ===== temp-car in/out records, payment records, prepaid consume records, cloud-sync flags =====

-- 临时车进出场记录（dealTag 0 场内，1 已出场；payTag 0 未缴费，>0 已缴费方式）；
-- UpLoadTag/UpPicTag：已上传云端的记录/图片所对应的 dealTag（-1 未上传；与 dealTag 不同即待上传）
CREATE TABLE TmpCdInOutInfoTemp (
  id int NOT NULL AUTO_INCREMENT,
  cd_id varchar(50) NOT NULL DEFAULT '',
  serialNum varchar(100) NOT NULL DEFAULT '',
  inTm datetime NULL,
  outTm datetime NULL,
  payTm datetime NULL,
  deadline datetime NULL,
  inDevAdr varchar(50) NOT NULL DEFAULT '',
  outDevAdr varchar(50) NOT NULL DEFAULT '',
  inUserCode varchar(50) NOT NULL DEFAULT '',
  outUserCode varchar(50) NOT NULL DEFAULT '',
  inPic varchar(500) NOT NULL DEFAULT '',
  outPic varchar(500) NOT NULL DEFAULT '',
  inCarNo varchar(50) NOT NULL DEFAULT '',
  outCarNo varchar(50) NOT NULL DEFAULT '',
  payPcAdr varchar(50) NOT NULL DEFAULT '',
  cashierCode varchar(50) NOT NULL DEFAULT '',
  remarks varchar(500) NOT NULL DEFAULT '',
  leaveTm int NOT NULL DEFAULT 0,
  payTag int NOT NULL DEFAULT 0,
  dealTag int NOT NULL DEFAULT 0,
  offInsert int NOT NULL DEFAULT 0,
  rateId int NOT NULL DEFAULT 0,
  is_offLine int NOT NULL DEFAULT 0,
  sysflag int NOT NULL DEFAULT 0,
  shouldPay decimal(10,2) NOT NULL DEFAULT 0,
  realPay decimal(10,2) NOT NULL DEFAULT 0,
  ptickets decimal(10,2) NOT NULL DEFAULT 0,
  other decimal(10,2) NOT NULL DEFAULT 0,
  offLineTckNum varchar(50) NOT NULL DEFAULT '',
  phone varchar(50) NOT NULL DEFAULT '',
  Area2Id varchar(50) NOT NULL DEFAULT '',
  parkName varchar(100) NOT NULL DEFAULT '',
  parkId varchar(50) NOT NULL DEFAULT '',
  UpLoadTag int NOT NULL DEFAULT -1,
  UpPicTag int NOT NULL DEFAULT -1,
  PRIMARY KEY (id),
  KEY ix_TmpCdInOutInfoTemp_cd_id (cd_id, dealTag),
  KEY ix_TmpCdInOutInfoTemp_serialNum (serialNum),
  KEY ix_TmpCdInOutInfoTemp_inCarNo (inCarNo),
  KEY ix_TmpCdInOutInfoTemp_inTm (inTm),
  KEY ix_TmpCdInOutInfoTemp_inDevAdr (inDevAdr)
) DEFAULT CHARSET=utf8mb4;

-- 临时车内嵌区域进出记录（列同 TmpCdInOutInfoTemp；dealTag 0 区域内，1 已出区域）
CREATE TABLE TmpCdInOutInAreaInfoTemp (
  id int NOT NULL AUTO_INCREMENT,
  cd_id varchar(50) NOT NULL DEFAULT '',
  serialNum varchar(100) NOT NULL DEFAULT '',
  inTm datetime NULL,
  outTm datetime NULL,
  payTm datetime NULL,
  deadline datetime NULL,
  inDevAdr varchar(50) NOT NULL DEFAULT '',
  outDevAdr varchar(50) NOT NULL DEFAULT '',
  inUserCode varchar(50) NOT NULL DEFAULT '',
  outUserCode varchar(50) NOT NULL DEFAULT '',
  inPic varchar(500) NOT NULL DEFAULT '',
  outPic varchar(500) NOT NULL DEFAULT '',
  inCarNo varchar(50) NOT NULL DEFAULT '',
  outCarNo varchar(50) NOT NULL DEFAULT '',
  payPcAdr varchar(50) NOT NULL DEFAULT '',
  cashierCode varchar(50) NOT NULL DEFAULT '',
  remarks varchar(500) NOT NULL DEFAULT '',
  leaveTm int NOT NULL DEFAULT 0,
  payTag int NOT NULL DEFAULT 0,
  dealTag int NOT NULL DEFAULT 0,
  offInsert int NOT NULL DEFAULT 0,
  rateId int NOT NULL DEFAULT 0,
  is_offLine int NOT NULL DEFAULT 0,
  sysflag int NOT NULL DEFAULT 0,
  shouldPay decimal(10,2) NOT NULL DEFAULT 0,
  realPay decimal(10,2) NOT NULL DEFAULT 0,
  ptickets decimal(10,2) NOT NULL DEFAULT 0,
  other decimal(10,2) NOT NULL DEFAULT 0,
  offLineTckNum varchar(50) NOT NULL DEFAULT '',
  phone varchar(50) NOT NULL DEFAULT '',
  Area2Id varchar(50) NOT NULL DEFAULT '',
  parkName varchar(100) NOT NULL DEFAULT '',
  parkId varchar(50) NOT NULL DEFAULT '',
  UpLoadTag int NOT NULL DEFAULT -1,
  UpPicTag int NOT NULL DEFAULT -1,
  PRIMARY KEY (id),
  KEY ix_TmpCdInOutInAreaInfoTemp_cd_id (cd_id, dealTag),
  KEY ix_TmpCdInOutInAreaInfoTemp_serialNum (serialNum)
) DEFAULT CHARSET=utf8mb4;

-- 缴费记录（临时车/月租车每次收费一行，serialNum 为进出场流水号；addMonLater 应收，addMonReal 实收，ptickets 优惠；
-- AddMsg 入场时间，AddMsg1 缴费终端，AddMsg3 缴费时间，AddMsg4 用户类型（0 临时，1 票/卡，2 月租），Remark 缴费方式（-1 待缴费）；
-- offLineTckNum 所用优惠券码；UpLoadTag 0 未推送云端，>0 已推送（推送类型））
CREATE TABLE AddMonToTmpDealTemp (
  id int NOT NULL AUTO_INCREMENT,
  serialNum varchar(100) NOT NULL DEFAULT '',
  cd_id varchar(50) NOT NULL DEFAULT '',
  addMonLater decimal(10,2) NULL,
  addMonReal decimal(10,2) NOT NULL DEFAULT 0,
  AddMonChange decimal(10,2) NOT NULL DEFAULT 0,
  ptickets decimal(10,2) NOT NULL DEFAULT 0,
  other decimal(10,2) NOT NULL DEFAULT 0,
  addMonUserCode varchar(50) NOT NULL DEFAULT '',
  addMonTm int NOT NULL DEFAULT 0,
  AddMsg datetime NULL,
  AddMsg1 varchar(100) NOT NULL DEFAULT '',
  AddMsg2 varchar(100) NOT NULL DEFAULT '',
  AddMsg3 varchar(100) NOT NULL DEFAULT '',
  AddMsg4 varchar(100) NOT NULL DEFAULT '',
  AddMsg5 varchar(100) NOT NULL DEFAULT '',
  Remark varchar(100) NOT NULL DEFAULT '',
  StatTag int NOT NULL DEFAULT 0,
  rateId int NOT NULL DEFAULT 0,
  receiveTckTag varchar(50) NOT NULL DEFAULT '',
  offLineTckNum varchar(100) NOT NULL DEFAULT '',
  InvoiceNo varchar(100) NOT NULL DEFAULT '',
  payTm datetime NULL,
  ParkId varchar(50) NOT NULL DEFAULT '',
  UpLoadTag int NOT NULL DEFAULT 0,
  PRIMARY KEY (id),
  KEY ix_AddMonToTmpDealTemp_serialNum (serialNum),
  KEY ix_AddMonToTmpDealTemp_cd_id (cd_id),
  KEY ix_AddMonToTmpDealTemp_payTm (payTm)
) DEFAULT CHARSET=utf8mb4;

-- 缴费历史记录（列同 AddMonToTmpDealTemp）
CREATE TABLE AddMonToTmpDealHis (
  id int NOT NULL AUTO_INCREMENT,
  serialNum varchar(100) NOT NULL DEFAULT '',
  cd_id varchar(50) NOT NULL DEFAULT '',
  addMonLater decimal(10,2) NULL,
  addMonReal decimal(10,2) NOT NULL DEFAULT 0,
  AddMonChange decimal(10,2) NOT NULL DEFAULT 0,
  ptickets decimal(10,2) NOT NULL DEFAULT 0,
  other decimal(10,2) NOT NULL DEFAULT 0,
  addMonUserCode varchar(50) NOT NULL DEFAULT '',
  addMonTm int NOT NULL DEFAULT 0,
  AddMsg datetime NULL,
  AddMsg1 varchar(100) NOT NULL DEFAULT '',
  AddMsg2 varchar(100) NOT NULL DEFAULT '',
  AddMsg3 varchar(100) NOT NULL DEFAULT '',
  AddMsg4 varchar(100) NOT NULL DEFAULT '',
  AddMsg5 varchar(100) NOT NULL DEFAULT '',
  Remark varchar(100) NOT NULL DEFAULT '',
  StatTag int NOT NULL DEFAULT 0,
  rateId int NOT NULL DEFAULT 0,
  receiveTckTag varchar(50) NOT NULL DEFAULT '',
  offLineTckNum varchar(100) NOT NULL DEFAULT '',
  InvoiceNo varchar(100) NOT NULL DEFAULT '',
  payTm datetime NULL,
  ParkId varchar(50) NOT NULL DEFAULT '',
  UpLoadTag int NOT NULL DEFAULT 0,
  PRIMARY KEY (id),
  KEY ix_AddMonToTmpDealHis_serialNum (serialNum),
  KEY ix_AddMonToTmpDealHis_payTm (payTm)
) DEFAULT CHARSET=utf8mb4;

-- 终端缴费完成记录（缴费平台轮询，据此发短信通知；sendTag 0 未通知）
CREATE TABLE PayLastRecord (
  id int NOT NULL AUTO_INCREMENT,
  serialNum varchar(100) NOT NULL DEFAULT '',
  cd_id varchar(50) NOT NULL DEFAULT '',
  addMonLater decimal(10,2) NOT NULL DEFAULT 0,
  addMonReal decimal(10,2) NOT NULL DEFAULT 0,
  ptickets decimal(10,2) NOT NULL DEFAULT 0,
  payTm datetime NULL,
  payDev varchar(100) NOT NULL DEFAULT '',
  ParkId varchar(50) NOT NULL DEFAULT '',
  sendTag int NOT NULL DEFAULT 0,
  addTm datetime NOT NULL,
  PRIMARY KEY (id),
  KEY ix_PayLastRecord_serialNum (serialNum)
) DEFAULT CHARSET=utf8mb4;

-- 电子发票申请记录（serialNum 为缴费流水号）
CREATE TABLE InvoiceRecord (
  id int NOT NULL AUTO_INCREMENT,
  userId varchar(100) NOT NULL DEFAULT '',
  userName varchar(100) NOT NULL DEFAULT '',
  address varchar(200) NOT NULL DEFAULT '',
  phone varchar(50) NOT NULL DEFAULT '',
  email varchar(100) NOT NULL DEFAULT '',
  invoiceNo varchar(100) NOT NULL DEFAULT '',
  serialNum varchar(100) NOT NULL DEFAULT '',
  remark varchar(200) NOT NULL DEFAULT '',
  addTm datetime NOT NULL,
  PRIMARY KEY (id),
  KEY ix_InvoiceRecord_userId (userId)
) DEFAULT CHARSET=utf8mb4;

-- 车卡收费历史记录（写入后不再修改）
CREATE TABLE AddMonToTckDealInfo (
  id int NOT NULL AUTO_INCREMENT,
  serialNum varchar(100) NOT NULL DEFAULT '',
  cd_id varchar(50) NOT NULL DEFAULT '',
  addMonLater decimal(10,2) NOT NULL DEFAULT 0,
  addMonReal decimal(10,2) NOT NULL DEFAULT 0,
  AddMonChange decimal(10,2) NOT NULL DEFAULT 0,
  ptickets decimal(10,2) NOT NULL DEFAULT 0,
  addMonUserCode varchar(50) NOT NULL DEFAULT '',
  addMonTm int NOT NULL DEFAULT 0,
  AddMsg datetime NULL,
  AddMsg1 varchar(100) NOT NULL DEFAULT '',
  AddMsg2 varchar(100) NOT NULL DEFAULT '',
  AddMsg3 varchar(100) NOT NULL DEFAULT '',
  AddMsg4 varchar(100) NOT NULL DEFAULT '',
  AddMsg5 varchar(100) NOT NULL DEFAULT '',
  Remark varchar(100) NOT NULL DEFAULT '',
  StatTag int NOT NULL DEFAULT 0,
  payTm datetime NULL,
  ParkId varchar(50) NOT NULL DEFAULT '',
  PRIMARY KEY (id),
  KEY ix_AddMonToTckDealInfo_serialNum (serialNum)
) DEFAULT CHARSET=utf8mb4;

-- 储值卡进出场消费记录（dealTag 0 场内，1 已出场；payMon 应扣，realPay 实扣；isPerson 1 人工收费；in/outCarNo、in/outPic 进出车牌与图片）
CREATE TABLE AddMonCdConsumeInfoPersonalTemp (
  id int NOT NULL AUTO_INCREMENT,
  cdId varchar(50) NOT NULL DEFAULT '',
  serialNum varchar(100) NOT NULL DEFAULT '',
  inTm datetime NULL,
  outTm datetime NULL,
  inDevAdr varchar(50) NOT NULL DEFAULT '',
  outDevAdr varchar(50) NOT NULL DEFAULT '',
  inUserCode varchar(50) NOT NULL DEFAULT '',
  outUserCode varchar(50) NOT NULL DEFAULT '',
  dealTag int NOT NULL DEFAULT 0,
  isPerson int NOT NULL DEFAULT 0,
  leaveTm int NOT NULL DEFAULT 0,
  payMon decimal(10,2) NOT NULL DEFAULT 0,
  realPay decimal(10,2) NOT NULL DEFAULT 0,
  oddChange decimal(10,2) NOT NULL DEFAULT 0,
  payPcAdr varchar(50) NOT NULL DEFAULT '',
  inCarNo varchar(50) NOT NULL DEFAULT '',
  outCarNo varchar(50) NOT NULL DEFAULT '',
  inPic varchar(500) NOT NULL DEFAULT '',
  outPic varchar(500) NOT NULL DEFAULT '',
  PRIMARY KEY (id),
  KEY ix_AddMonCdConsumeInfoPersonalTemp_cdId (cdId),
  KEY ix_AddMonCdConsumeInfoPersonalTemp_serialNum (serialNum)
) DEFAULT CHARSET=utf8mb4;

-- ETC 停车场消费请求（ETC 出口扣费并开闸；isUpload 0 未上报）
CREATE TABLE CarParkConsumptionReq (
  id int NOT NULL AUTO_INCREMENT,
  plateNo varchar(50) NOT NULL DEFAULT '',
  serialNum varchar(100) NOT NULL DEFAULT '',
  devAdr varchar(50) NOT NULL DEFAULT '',
  amount decimal(10,2) NOT NULL DEFAULT 0,
  reqTm datetime NOT NULL,
  isUpload int NOT NULL DEFAULT 0,
  PRIMARY KEY (id),
  KEY ix_CarParkConsumptionReq_plateNo (plateNo, isUpload)
) DEFAULT CHARSET=utf8mb4;

-- ===== in/out, passback, in-area, top-up records, loop press, space counts =====

-- 月租车进出场记录（dealTag 0 场内，1 已出场）；列与临时车进出表对应（cdId↔cd_id，ParkID↔parkId）；UpLoadTag/UpPicTag 已上传云端的记录/图片所对应的 dealTag（-1 未上传）
CREATE TABLE MonCdInOutInfoTemp (
  id int NOT NULL AUTO_INCREMENT,
  cdId varchar(50) NOT NULL DEFAULT '',
  serialNum varchar(100) NOT NULL DEFAULT '',
  inTm datetime NULL,
  outTm datetime NULL,
  payTm datetime NULL,
  deadline datetime NULL,
  inDevAdr varchar(50) NOT NULL DEFAULT '',
  outDevAdr varchar(50) NOT NULL DEFAULT '',
  inUserCode varchar(50) NOT NULL DEFAULT '',
  outUserCode varchar(50) NOT NULL DEFAULT '',
  inPic varchar(500) NOT NULL DEFAULT '',
  outPic varchar(500) NOT NULL DEFAULT '',
  inCarNo varchar(50) NOT NULL DEFAULT '',
  outCarNo varchar(50) NOT NULL DEFAULT '',
  payPcAdr varchar(50) NOT NULL DEFAULT '',
  cashierCode varchar(50) NOT NULL DEFAULT '',
  remarks varchar(500) NOT NULL DEFAULT '',
  leaveTm int NOT NULL DEFAULT 0,
  payTag int NOT NULL DEFAULT 0,
  dealTag int NOT NULL DEFAULT 0,
  offInsert int NOT NULL DEFAULT 0,
  rateId int NOT NULL DEFAULT 0,
  is_offLine int NOT NULL DEFAULT 0,
  sysflag int NOT NULL DEFAULT 0,
  shouldPay decimal(10,2) NOT NULL DEFAULT 0,
  realPay decimal(10,2) NOT NULL DEFAULT 0,
  ptickets decimal(10,2) NOT NULL DEFAULT 0,
  other decimal(10,2) NOT NULL DEFAULT 0,
  offLineTckNum varchar(50) NOT NULL DEFAULT '',
  phone varchar(50) NOT NULL DEFAULT '',
  Area2Id varchar(50) NOT NULL DEFAULT '',
  parkName varchar(100) NOT NULL DEFAULT '',
  ParkID varchar(50) NOT NULL DEFAULT '',
  UpLoadTag int NOT NULL DEFAULT -1,
  UpPicTag int NOT NULL DEFAULT -1,
  PRIMARY KEY (id),
  KEY ix_MonCdInOutInfoTemp_cdId (cdId, dealTag),
  KEY ix_MonCdInOutInfoTemp_serialNum (serialNum),
  KEY ix_MonCdInOutInfoTemp_inCarNo (inCarNo),
  KEY ix_MonCdInOutInfoTemp_inTm (inTm)
) DEFAULT CHARSET=utf8mb4;

-- 月租车转移进出记录（AddTransfer 写入，列同 MonCdInOutInfoTemp）
CREATE TABLE MonCdInOutInfoTransfer (
  id int NOT NULL AUTO_INCREMENT,
  cdId varchar(50) NOT NULL DEFAULT '',
  serialNum varchar(100) NOT NULL DEFAULT '',
  inTm datetime NULL,
  outTm datetime NULL,
  payTm datetime NULL,
  deadline datetime NULL,
  inDevAdr varchar(50) NOT NULL DEFAULT '',
  outDevAdr varchar(50) NOT NULL DEFAULT '',
  inUserCode varchar(50) NOT NULL DEFAULT '',
  outUserCode varchar(50) NOT NULL DEFAULT '',
  inPic varchar(500) NOT NULL DEFAULT '',
  outPic varchar(500) NOT NULL DEFAULT '',
  inCarNo varchar(50) NOT NULL DEFAULT '',
  outCarNo varchar(50) NOT NULL DEFAULT '',
  payPcAdr varchar(50) NOT NULL DEFAULT '',
  cashierCode varchar(50) NOT NULL DEFAULT '',
  remarks varchar(500) NOT NULL DEFAULT '',
  leaveTm int NOT NULL DEFAULT 0,
  payTag int NOT NULL DEFAULT 0,
  dealTag int NOT NULL DEFAULT 0,
  offInsert int NOT NULL DEFAULT 0,
  rateId int NOT NULL DEFAULT 0,
  is_offLine int NOT NULL DEFAULT 0,
  sysflag int NOT NULL DEFAULT 0,
  shouldPay decimal(10,2) NOT NULL DEFAULT 0,
  realPay decimal(10,2) NOT NULL DEFAULT 0,
  ptickets decimal(10,2) NOT NULL DEFAULT 0,
  other decimal(10,2) NOT NULL DEFAULT 0,
  offLineTckNum varchar(50) NOT NULL DEFAULT '',
  phone varchar(50) NOT NULL DEFAULT '',
  Area2Id varchar(50) NOT NULL DEFAULT '',
  parkName varchar(100) NOT NULL DEFAULT '',
  ParkID varchar(50) NOT NULL DEFAULT '',
  PRIMARY KEY (id),
  KEY ix_MonCdInOutInfoTransfer_serialNum (serialNum),
  KEY ix_MonCdInOutInfoTransfer_cdId (cdId)
) DEFAULT CHARSET=utf8mb4;

-- 月租车内嵌区域进出记录（dealTag 0 区域内，1 已出区域）
CREATE TABLE MonCdInOutInAreaInfoTemp (
  id int NOT NULL AUTO_INCREMENT,
  cdId varchar(50) NOT NULL DEFAULT '',
  serialNum varchar(100) NOT NULL DEFAULT '',
  inTm datetime NULL,
  outTm datetime NULL,
  inDevAdr varchar(50) NOT NULL DEFAULT '',
  outDevAdr varchar(50) NOT NULL DEFAULT '',
  inUserCode varchar(50) NOT NULL DEFAULT '',
  outUserCode varchar(50) NOT NULL DEFAULT '',
  inPic varchar(500) NOT NULL DEFAULT '',
  outPic varchar(500) NOT NULL DEFAULT '',
  inCarNo varchar(50) NOT NULL DEFAULT '',
  outCarNo varchar(50) NOT NULL DEFAULT '',
  leaveTm int NOT NULL DEFAULT 0,
  dealTag int NOT NULL DEFAULT 0,
  remarks varchar(500) NOT NULL DEFAULT '',
  ParkID varchar(50) NOT NULL DEFAULT '',
  PRIMARY KEY (id),
  KEY ix_MonCdInOutInAreaInfoTemp_cdId (cdId, dealTag),
  KEY ix_MonCdInOutInAreaInfoTemp_inCarNo (inCarNo, inTm),
  KEY ix_MonCdInOutInAreaInfoTemp_serialNum (serialNum)
) DEFAULT CHARSET=utf8mb4;

-- 月租车防潜回刷卡记录
CREATE TABLE MonCdPassbackInOutInfoTemp (
  id int NOT NULL AUTO_INCREMENT,
  cdId varchar(50) NOT NULL DEFAULT '',
  serialNum varchar(100) NOT NULL DEFAULT '',
  dealTm datetime NULL,
  dealDevAdr varchar(50) NOT NULL DEFAULT '',
  userCode varchar(50) NOT NULL DEFAULT '',
  PRIMARY KEY (id),
  KEY ix_MonCdPassbackInOutInfoTemp_cdId (cdId, dealTm)
) DEFAULT CHARSET=utf8mb4;

-- 月卡开卡/续费记录（st_tm、ov_tm 为本次缴费后的有效期）
CREATE TABLE MonCdAddMonInfoTemp (
  id int NOT NULL AUTO_INCREMENT,
  cdId varchar(50) NOT NULL DEFAULT '',
  dealStyle int NOT NULL DEFAULT 0,
  cashierCode varchar(50) NOT NULL DEFAULT '',
  doTm datetime NULL,
  payPcAdr varchar(50) NOT NULL DEFAULT '',
  shouldPay decimal(10,2) NOT NULL DEFAULT 0,
  realPay decimal(10,2) NOT NULL DEFAULT 0,
  PresentPay decimal(10,2) NOT NULL DEFAULT 0,
  oddChange decimal(10,2) NOT NULL DEFAULT 0,
  statTag int NOT NULL DEFAULT 0,
  st_tm datetime NULL,
  ov_tm datetime NULL,
  PRIMARY KEY (id),
  KEY ix_MonCdAddMonInfoTemp_cdId (cdId, doTm),
  KEY ix_MonCdAddMonInfoTemp_doTm (doTm)
) DEFAULT CHARSET=utf8mb4;

-- 计次卡进出场记录（dealTag 0 场内，1 已出场）
CREATE TABLE NumCdInOutInfoTemp (
  id int NOT NULL AUTO_INCREMENT,
  cdId varchar(50) NOT NULL DEFAULT '',
  serialNum varchar(100) NOT NULL DEFAULT '',
  inTm datetime NULL,
  outTm datetime NULL,
  inDevAdr varchar(50) NOT NULL DEFAULT '',
  outDevAdr varchar(50) NOT NULL DEFAULT '',
  inUserCode varchar(50) NOT NULL DEFAULT '',
  outUserCode varchar(50) NOT NULL DEFAULT '',
  inPic varchar(500) NOT NULL DEFAULT '',
  outPic varchar(500) NOT NULL DEFAULT '',
  inCarNo varchar(50) NOT NULL DEFAULT '',
  outCarNo varchar(50) NOT NULL DEFAULT '',
  leaveTm int NOT NULL DEFAULT 0,
  dealTag int NOT NULL DEFAULT 0,
  remarks varchar(500) NOT NULL DEFAULT '',
  ParkID varchar(50) NOT NULL DEFAULT '',
  PRIMARY KEY (id),
  KEY ix_NumCdInOutInfoTemp_cdId (cdId, dealTag),
  KEY ix_NumCdInOutInfoTemp_serialNum (serialNum)
) DEFAULT CHARSET=utf8mb4;

-- 计次卡内嵌区域进出记录（dealTag 0 区域内，1 已出区域）
CREATE TABLE NumCdInOutInAreaInfoTemp (
  id int NOT NULL AUTO_INCREMENT,
  cdId varchar(50) NOT NULL DEFAULT '',
  serialNum varchar(100) NOT NULL DEFAULT '',
  inTm datetime NULL,
  outTm datetime NULL,
  inDevAdr varchar(50) NOT NULL DEFAULT '',
  outDevAdr varchar(50) NOT NULL DEFAULT '',
  inUserCode varchar(50) NOT NULL DEFAULT '',
  outUserCode varchar(50) NOT NULL DEFAULT '',
  inPic varchar(500) NOT NULL DEFAULT '',
  outPic varchar(500) NOT NULL DEFAULT '',
  inCarNo varchar(50) NOT NULL DEFAULT '',
  outCarNo varchar(50) NOT NULL DEFAULT '',
  leaveTm int NOT NULL DEFAULT 0,
  dealTag int NOT NULL DEFAULT 0,
  remarks varchar(500) NOT NULL DEFAULT '',
  ParkID varchar(50) NOT NULL DEFAULT '',
  PRIMARY KEY (id),
  KEY ix_NumCdInOutInAreaInfoTemp_cdId (cdId, dealTag),
  KEY ix_NumCdInOutInAreaInfoTemp_serialNum (serialNum)
) DEFAULT CHARSET=utf8mb4;

-- 计次卡防潜回刷卡记录
CREATE TABLE NumCdPassbackInOutInfoTemp (
  id int NOT NULL AUTO_INCREMENT,
  cdId varchar(50) NOT NULL DEFAULT '',
  serialNum varchar(100) NOT NULL DEFAULT '',
  dealTm datetime NULL,
  dealDevAdr varchar(50) NOT NULL DEFAULT '',
  userCode varchar(50) NOT NULL DEFAULT '',
  PRIMARY KEY (id),
  KEY ix_NumCdPassbackInOutInfoTemp_cdId (cdId, dealTm)
) DEFAULT CHARSET=utf8mb4;

-- 计次卡充值记录（addNum 本次增加次数；st_tm、ov_tm 为本次充值后的有效期）
CREATE TABLE NumCdAddMonInfoTemp (
  id int NOT NULL AUTO_INCREMENT,
  cdId varchar(50) NOT NULL DEFAULT '',
  dealStyle int NOT NULL DEFAULT 0,
  addNum int NOT NULL DEFAULT 0,
  cashierCode varchar(50) NOT NULL DEFAULT '',
  doTm datetime NULL,
  payPcAdr varchar(50) NOT NULL DEFAULT '',
  shouldPay decimal(10,2) NOT NULL DEFAULT 0,
  realPay decimal(10,2) NOT NULL DEFAULT 0,
  PresentPay decimal(10,2) NOT NULL DEFAULT 0,
  oddChange decimal(10,2) NOT NULL DEFAULT 0,
  statTag int NOT NULL DEFAULT 0,
  st_tm datetime NULL,
  ov_tm datetime NULL,
  PRIMARY KEY (id),
  KEY ix_NumCdAddMonInfoTemp_cdId (cdId, doTm),
  KEY ix_NumCdAddMonInfoTemp_doTm (doTm)
) DEFAULT CHARSET=utf8mb4;

-- 车道压车数据：设备最近识别的车牌、照片与识别时间（addMsg，yyyy-MM-dd HH:mm:ss）
CREATE TABLE PressInfo (
  id int NOT NULL AUTO_INCREMENT,
  devAdr varchar(50) NOT NULL DEFAULT '',
  carNum varchar(50) NOT NULL DEFAULT '',
  picAdr varchar(500) NOT NULL DEFAULT '',
  addMsg varchar(50) NOT NULL DEFAULT '',
  PRIMARY KEY (id),
  KEY ix_PressInfo_devAdr (devAdr),
  KEY ix_PressInfo_carNum (carNum)
) DEFAULT CHARSET=utf8mb4;

-- 地感线圈状态时间：每个线圈（loopIndex）每种状态（p_status 1 压下，0 离开）最近一次的时间
CREATE TABLE PressLoopInfo (
  loopIndex int NOT NULL,
  p_status int NOT NULL,
  addTm datetime NOT NULL,
  PRIMARY KEY (loopIndex, p_status)
) DEFAULT CHARSET=utf8mb4;

-- 车道压车标记：设备 devAdr 当前是否有车压着（isPress）
CREATE TABLE PressVehicles (
  devAdr varchar(50) NOT NULL,
  isPress int NOT NULL DEFAULT 0,
  updateTm datetime NULL,
  PRIMARY KEY (devAdr)
) DEFAULT CHARSET=utf8mb4;

-- 一级区域实时车位数（AreaKd1Id=0 为全场）：各类在场车辆数
CREATE TABLE ParkingNumberManage (
  id int NOT NULL AUTO_INCREMENT,
  AreaKd1Id int NOT NULL DEFAULT 0,
  TmpCdCarsNumber int NOT NULL DEFAULT 0,
  TmpTicketCarsNumber int NOT NULL DEFAULT 0,
  MonCdCarsNumber int NOT NULL DEFAULT 0,
  AddMonCdCarNum int NOT NULL DEFAULT 0,
  NumCdCars int NOT NULL DEFAULT 0,
  CityCdCars int NOT NULL DEFAULT 0,
  VIPCdCars int NOT NULL DEFAULT 0,
  PRIMARY KEY (id),
  UNIQUE KEY ux_ParkingNumberManage_AreaKd1Id (AreaKd1Id)
) DEFAULT CHARSET=utf8mb4;

-- ===== tables of the in-park ("now") queries that no other part owns =====

-- 商户优惠券绑定记录（云端下发，serialNum 为入场流水号；UseState：0 未使用，1 已使用）
CREATE TABLE T_Trade_CouponInfo (
  id int NOT NULL AUTO_INCREMENT PRIMARY KEY,
  serialNum varchar(100) NOT NULL DEFAULT '',
  CarNo varchar(50) NOT NULL DEFAULT '',
  ParkID varchar(50) NOT NULL DEFAULT '',
  MerchantName varchar(100) NOT NULL DEFAULT '',
  DiscountType int NOT NULL DEFAULT 0,
  coupon_discount decimal(10,4) NOT NULL DEFAULT 0,
  coupon_amount decimal(10,2) NOT NULL DEFAULT 0,
  coupon_time int NOT NULL DEFAULT 0,
  coupon_rateId varchar(50) NOT NULL DEFAULT '',
  CanUseTmForFree int NOT NULL DEFAULT -1,
  DisTimeType int NOT NULL DEFAULT 0,
  c_time datetime NULL,
  actual_coupon_amount decimal(10,2) NOT NULL DEFAULT 0,
  actual_coupon_discount decimal(10,4) NOT NULL DEFAULT 0,
  actual_coupon_time int NOT NULL DEFAULT 0,
  UseState int NOT NULL DEFAULT 0,
  KEY ix_T_Trade_CouponInfo_serialNum (serialNum),
  KEY ix_T_Trade_CouponInfo_CarNo (CarNo)
) DEFAULT CHARSET=utf8mb4;

-- 商户长期免费券（按车牌，StartTm 至 EndTm 内免费）
CREATE TABLE T_Trade_CouponInfo_LTFreeInfo (
  id int NOT NULL AUTO_INCREMENT PRIMARY KEY,
  CarNo varchar(50) NOT NULL DEFAULT '',
  ParkID varchar(50) NOT NULL DEFAULT '',
  MerchantName varchar(100) NOT NULL DEFAULT '',
  StartTm datetime NULL,
  EndTm datetime NULL,
  c_time datetime NULL,
  KEY ix_T_Trade_CouponInfo_LTFreeInfo_CarNo (CarNo)
) DEFAULT CHARSET=utf8mb4;

-- 手动开闸（道闸）记录：uCode 操作员，devAdr 车道设备，isNormal 1 正常开闸 0 异常（强制）开闸
CREATE TABLE ForceOpenBanister (
  id int NOT NULL AUTO_INCREMENT PRIMARY KEY,
  serialNum varchar(100) NOT NULL DEFAULT '',
  uCode varchar(50) NOT NULL DEFAULT '',
  devAdr varchar(50) NOT NULL DEFAULT '',
  devName varchar(100) NOT NULL DEFAULT '',
  dealTm datetime NOT NULL,
  reason varchar(200) NOT NULL DEFAULT '',
  pic varchar(500) NOT NULL DEFAULT '',
  isNormal int NOT NULL DEFAULT 0,
  ParkID varchar(50) NOT NULL DEFAULT '',
  KEY ix_ForceOpenBanister_dealTm (dealTm),
  KEY ix_ForceOpenBanister_serialNum (serialNum)
) DEFAULT CHARSET=utf8mb4;

-- 交班记录：userCode 交班操作员，pcAdr 岗亭电脑，bgnTm 上班时间，chgeTime 交班时间；金额为本班收入
CREATE TABLE ChgeUserInfo (
  id int NOT NULL AUTO_INCREMENT PRIMARY KEY,
  userCode varchar(50) NOT NULL DEFAULT '',
  pcAdr varchar(50) NOT NULL DEFAULT '',
  bgnTm datetime NULL,
  chgeTime datetime NOT NULL,
  changeType int NOT NULL DEFAULT 0,
  tmpCarNum int NOT NULL DEFAULT 0,
  monCarNum int NOT NULL DEFAULT 0,
  shouldPay decimal(12,2) NOT NULL DEFAULT 0,
  realPay decimal(12,2) NOT NULL DEFAULT 0,
  cashPay decimal(12,2) NOT NULL DEFAULT 0,
  otherPay decimal(12,2) NOT NULL DEFAULT 0,
  couponMon decimal(12,2) NOT NULL DEFAULT 0,
  KEY ix_ChgeUserInfo_chgeTime (chgeTime),
  KEY ix_ChgeUserInfo_userCode (userCode)
) DEFAULT CHARSET=utf8mb4;

-- 日结记录：每次日结一行，statTm 日结时间，bgnTm~endTm 为所结时段；金额为该时段收入
CREATE TABLE DayStatInfo (
  id int NOT NULL AUTO_INCREMENT PRIMARY KEY,
  statTm datetime NOT NULL,
  bgnTm datetime NULL,
  endTm datetime NULL,
  userCode varchar(50) NOT NULL DEFAULT '',
  tmpCarNum int NOT NULL DEFAULT 0,
  monCarNum int NOT NULL DEFAULT 0,
  shouldPay decimal(12,2) NOT NULL DEFAULT 0,
  realPay decimal(12,2) NOT NULL DEFAULT 0,
  cashPay decimal(12,2) NOT NULL DEFAULT 0,
  otherPay decimal(12,2) NOT NULL DEFAULT 0,
  couponMon decimal(12,2) NOT NULL DEFAULT 0,
  KEY ix_DayStatInfo_statTm (statTm)
) DEFAULT CHARSET=utf8mb4;

-- 市民（按时次收费）车辆出入场记录（当前）：dealTag 0 场内 1 已出场
CREATE TABLE CitizenInOutInfoTemp (
  id int NOT NULL AUTO_INCREMENT PRIMARY KEY,
  cd_id varchar(50) NOT NULL DEFAULT '',
  serialNum varchar(100) NOT NULL DEFAULT '',
  inTm datetime NULL,
  inPic varchar(500) NOT NULL DEFAULT '',
  phone varchar(50) NOT NULL DEFAULT '',
  inCarNo varchar(50) NOT NULL DEFAULT '',
  inDevAdr varchar(50) NOT NULL DEFAULT '',
  inUserCode varchar(50) NOT NULL DEFAULT '',
  outTm datetime NULL,
  outPic varchar(500) NOT NULL DEFAULT '',
  outCarNo varchar(50) NOT NULL DEFAULT '',
  outDevAdr varchar(50) NOT NULL DEFAULT '',
  outUserCode varchar(50) NOT NULL DEFAULT '',
  leaveTm int NOT NULL DEFAULT 0,
  shouldPay decimal(12,2) NOT NULL DEFAULT 0,
  realPay decimal(12,2) NOT NULL DEFAULT 0,
  cashierCode varchar(50) NOT NULL DEFAULT '',
  payTm datetime NULL,
  payPcAdr varchar(50) NOT NULL DEFAULT '',
  remarks varchar(200) NOT NULL DEFAULT '',
  dealTag int NOT NULL DEFAULT 0,
  statTag int NOT NULL DEFAULT 0,
  KEY ix_CitizenInOutInfoTemp_cd_id (cd_id),
  KEY ix_CitizenInOutInfoTemp_inTm (inTm)
) DEFAULT CHARSET=utf8mb4;

-- VIP 卡出入场记录（当前）：dealTag 0 场内 1 已出场
CREATE TABLE VIPCdInOutInfoTemp (
  id int NOT NULL AUTO_INCREMENT PRIMARY KEY,
  cd_id varchar(50) NOT NULL DEFAULT '',
  serialNum varchar(100) NOT NULL DEFAULT '',
  inTm datetime NULL,
  inPic varchar(500) NOT NULL DEFAULT '',
  inCarNo varchar(50) NOT NULL DEFAULT '',
  inDevAdr varchar(50) NOT NULL DEFAULT '',
  inUserCode varchar(50) NOT NULL DEFAULT '',
  outTm datetime NULL,
  outPic varchar(500) NOT NULL DEFAULT '',
  outCarNo varchar(50) NOT NULL DEFAULT '',
  outDevAdr varchar(50) NOT NULL DEFAULT '',
  outUserCode varchar(50) NOT NULL DEFAULT '',
  shouldPay decimal(12,2) NOT NULL DEFAULT 0,
  realPay decimal(12,2) NOT NULL DEFAULT 0,
  dealTag int NOT NULL DEFAULT 0,
  ParkID varchar(50) NOT NULL DEFAULT '',
  KEY ix_VIPCdInOutInfoTemp_cd_id (cd_id),
  KEY ix_VIPCdInOutInfoTemp_inTm (inTm)
) DEFAULT CHARSET=utf8mb4;

-- 包时车出入场记录（当前）：dealTag 0 场内 1 已出场
CREATE TABLE RentCdInOutInfoTemp (
  id int NOT NULL AUTO_INCREMENT PRIMARY KEY,
  cd_id varchar(50) NOT NULL DEFAULT '',
  serialNum varchar(100) NOT NULL DEFAULT '',
  inTm datetime NULL,
  inPic varchar(500) NOT NULL DEFAULT '',
  inCarNo varchar(50) NOT NULL DEFAULT '',
  inDevAdr varchar(50) NOT NULL DEFAULT '',
  inUserCode varchar(50) NOT NULL DEFAULT '',
  outTm datetime NULL,
  outPic varchar(500) NOT NULL DEFAULT '',
  outCarNo varchar(50) NOT NULL DEFAULT '',
  outDevAdr varchar(50) NOT NULL DEFAULT '',
  outUserCode varchar(50) NOT NULL DEFAULT '',
  shouldPay decimal(12,2) NOT NULL DEFAULT 0,
  realPay decimal(12,2) NOT NULL DEFAULT 0,
  dealTag int NOT NULL DEFAULT 0,
  ParkID varchar(50) NOT NULL DEFAULT '',
  KEY ix_RentCdInOutInfoTemp_cd_id (cd_id),
  KEY ix_RentCdInOutInfoTemp_inTm (inTm)
) DEFAULT CHARSET=utf8mb4;

-- 卡授权记录（C/AC/D/S 类卡）：impowerTag 授权类别（入场/出场/续期标记），inValidTm/outValidTm 入场与出场授权有效期
CREATE TABLE CardImpowerInfo (
  id int NOT NULL AUTO_INCREMENT PRIMARY KEY,
  cdId varchar(50) NOT NULL DEFAULT '',
  cdType varchar(50) NOT NULL DEFAULT '',
  UserCode varchar(50) NOT NULL DEFAULT '',
  impowerTag varchar(50) NOT NULL DEFAULT '',
  inValidTm datetime NULL,
  outValidTm datetime NULL,
  RoomNo varchar(50) NOT NULL DEFAULT '',
  addTm datetime NULL,
  KEY ix_CardImpowerInfo_cdId (cdId)
) DEFAULT CHARSET=utf8mb4;

-- 临时车进出场历史记录（日结时从 TmpCdInOutInfoTemp 移入已出场记录，列同原表，statDate 为归档时间）
CREATE TABLE TmpCdInOutInfoHis (
  id int NOT NULL AUTO_INCREMENT PRIMARY KEY,
  cd_id varchar(50) NOT NULL DEFAULT '',
  serialNum varchar(100) NOT NULL DEFAULT '',
  inTm datetime NULL,
  outTm datetime NULL,
  payTm datetime NULL,
  deadline datetime NULL,
  inDevAdr varchar(50) NOT NULL DEFAULT '',
  outDevAdr varchar(50) NOT NULL DEFAULT '',
  inUserCode varchar(50) NOT NULL DEFAULT '',
  outUserCode varchar(50) NOT NULL DEFAULT '',
  inPic varchar(500) NOT NULL DEFAULT '',
  outPic varchar(500) NOT NULL DEFAULT '',
  inCarNo varchar(50) NOT NULL DEFAULT '',
  outCarNo varchar(50) NOT NULL DEFAULT '',
  payPcAdr varchar(50) NOT NULL DEFAULT '',
  cashierCode varchar(50) NOT NULL DEFAULT '',
  remarks varchar(500) NOT NULL DEFAULT '',
  leaveTm int NOT NULL DEFAULT 0,
  payTag int NOT NULL DEFAULT 0,
  dealTag int NOT NULL DEFAULT 0,
  offInsert int NOT NULL DEFAULT 0,
  rateId int NOT NULL DEFAULT 0,
  is_offLine int NOT NULL DEFAULT 0,
  sysflag int NOT NULL DEFAULT 0,
  shouldPay decimal(10,2) NOT NULL DEFAULT 0,
  realPay decimal(10,2) NOT NULL DEFAULT 0,
  ptickets decimal(10,2) NOT NULL DEFAULT 0,
  other decimal(10,2) NOT NULL DEFAULT 0,
  offLineTckNum varchar(50) NOT NULL DEFAULT '',
  phone varchar(50) NOT NULL DEFAULT '',
  Area2Id varchar(50) NOT NULL DEFAULT '',
  parkName varchar(100) NOT NULL DEFAULT '',
  parkId varchar(50) NOT NULL DEFAULT '',
  UpLoadTag int NOT NULL DEFAULT -1,
  UpPicTag int NOT NULL DEFAULT -1,
  statDate datetime NULL,
  statCode varchar(50) NOT NULL DEFAULT '',
  KEY ix_TmpCdInOutInfoHis_serialNum (serialNum),
  KEY ix_TmpCdInOutInfoHis_outTm (outTm),
  KEY ix_TmpCdInOutInfoHis_inCarNo (inCarNo)
) DEFAULT CHARSET=utf8mb4;

-- 临时车内嵌区域进出历史记录（列同 TmpCdInOutInAreaInfoTemp，statDate 归档时间）
CREATE TABLE TmpCdInOutInAreaInfoHis (
  id int NOT NULL AUTO_INCREMENT PRIMARY KEY,
  cd_id varchar(50) NOT NULL DEFAULT '',
  serialNum varchar(100) NOT NULL DEFAULT '',
  inTm datetime NULL,
  outTm datetime NULL,
  payTm datetime NULL,
  deadline datetime NULL,
  inDevAdr varchar(50) NOT NULL DEFAULT '',
  outDevAdr varchar(50) NOT NULL DEFAULT '',
  inUserCode varchar(50) NOT NULL DEFAULT '',
  outUserCode varchar(50) NOT NULL DEFAULT '',
  inPic varchar(500) NOT NULL DEFAULT '',
  outPic varchar(500) NOT NULL DEFAULT '',
  inCarNo varchar(50) NOT NULL DEFAULT '',
  outCarNo varchar(50) NOT NULL DEFAULT '',
  payPcAdr varchar(50) NOT NULL DEFAULT '',
  cashierCode varchar(50) NOT NULL DEFAULT '',
  remarks varchar(500) NOT NULL DEFAULT '',
  leaveTm int NOT NULL DEFAULT 0,
  payTag int NOT NULL DEFAULT 0,
  dealTag int NOT NULL DEFAULT 0,
  offInsert int NOT NULL DEFAULT 0,
  rateId int NOT NULL DEFAULT 0,
  is_offLine int NOT NULL DEFAULT 0,
  sysflag int NOT NULL DEFAULT 0,
  shouldPay decimal(10,2) NOT NULL DEFAULT 0,
  realPay decimal(10,2) NOT NULL DEFAULT 0,
  ptickets decimal(10,2) NOT NULL DEFAULT 0,
  other decimal(10,2) NOT NULL DEFAULT 0,
  offLineTckNum varchar(50) NOT NULL DEFAULT '',
  phone varchar(50) NOT NULL DEFAULT '',
  Area2Id varchar(50) NOT NULL DEFAULT '',
  parkName varchar(100) NOT NULL DEFAULT '',
  parkId varchar(50) NOT NULL DEFAULT '',
  UpLoadTag int NOT NULL DEFAULT -1,
  UpPicTag int NOT NULL DEFAULT -1,
  statDate datetime NULL,
  KEY ix_TmpCdInOutInAreaInfoHis_serialNum (serialNum),
  KEY ix_TmpCdInOutInAreaInfoHis_outTm (outTm)
) DEFAULT CHARSET=utf8mb4;

-- 月租车进出场历史记录（列同 MonCdInOutInfoTemp，statDate 归档时间）
CREATE TABLE MonCdInOutInfoHis (
  id int NOT NULL AUTO_INCREMENT PRIMARY KEY,
  cdId varchar(50) NOT NULL DEFAULT '',
  serialNum varchar(100) NOT NULL DEFAULT '',
  inTm datetime NULL,
  outTm datetime NULL,
  payTm datetime NULL,
  deadline datetime NULL,
  inDevAdr varchar(50) NOT NULL DEFAULT '',
  outDevAdr varchar(50) NOT NULL DEFAULT '',
  inUserCode varchar(50) NOT NULL DEFAULT '',
  outUserCode varchar(50) NOT NULL DEFAULT '',
  inPic varchar(500) NOT NULL DEFAULT '',
  outPic varchar(500) NOT NULL DEFAULT '',
  inCarNo varchar(50) NOT NULL DEFAULT '',
  outCarNo varchar(50) NOT NULL DEFAULT '',
  payPcAdr varchar(50) NOT NULL DEFAULT '',
  cashierCode varchar(50) NOT NULL DEFAULT '',
  remarks varchar(500) NOT NULL DEFAULT '',
  leaveTm int NOT NULL DEFAULT 0,
  payTag int NOT NULL DEFAULT 0,
  dealTag int NOT NULL DEFAULT 0,
  offInsert int NOT NULL DEFAULT 0,
  rateId int NOT NULL DEFAULT 0,
  is_offLine int NOT NULL DEFAULT 0,
  sysflag int NOT NULL DEFAULT 0,
  shouldPay decimal(10,2) NOT NULL DEFAULT 0,
  realPay decimal(10,2) NOT NULL DEFAULT 0,
  ptickets decimal(10,2) NOT NULL DEFAULT 0,
  other decimal(10,2) NOT NULL DEFAULT 0,
  offLineTckNum varchar(50) NOT NULL DEFAULT '',
  phone varchar(50) NOT NULL DEFAULT '',
  Area2Id varchar(50) NOT NULL DEFAULT '',
  parkName varchar(100) NOT NULL DEFAULT '',
  ParkID varchar(50) NOT NULL DEFAULT '',
  UpLoadTag int NOT NULL DEFAULT -1,
  UpPicTag int NOT NULL DEFAULT -1,
  statDate datetime NULL,
  KEY ix_MonCdInOutInfoHis_serialNum (serialNum),
  KEY ix_MonCdInOutInfoHis_outTm (outTm),
  KEY ix_MonCdInOutInfoHis_cdId (cdId)
) DEFAULT CHARSET=utf8mb4;

-- 月租车内嵌区域进出历史记录（列同 MonCdInOutInAreaInfoTemp，statDate 归档时间）
CREATE TABLE MonCdInOutInAreaInfoHis (
  id int NOT NULL AUTO_INCREMENT PRIMARY KEY,
  cdId varchar(50) NOT NULL DEFAULT '',
  serialNum varchar(100) NOT NULL DEFAULT '',
  inTm datetime NULL,
  outTm datetime NULL,
  inDevAdr varchar(50) NOT NULL DEFAULT '',
  outDevAdr varchar(50) NOT NULL DEFAULT '',
  inUserCode varchar(50) NOT NULL DEFAULT '',
  outUserCode varchar(50) NOT NULL DEFAULT '',
  inPic varchar(500) NOT NULL DEFAULT '',
  outPic varchar(500) NOT NULL DEFAULT '',
  inCarNo varchar(50) NOT NULL DEFAULT '',
  outCarNo varchar(50) NOT NULL DEFAULT '',
  leaveTm int NOT NULL DEFAULT 0,
  dealTag int NOT NULL DEFAULT 0,
  remarks varchar(500) NOT NULL DEFAULT '',
  ParkID varchar(50) NOT NULL DEFAULT '',
  statDate datetime NULL,
  KEY ix_MonCdInOutInAreaInfoHis_serialNum (serialNum),
  KEY ix_MonCdInOutInAreaInfoHis_outTm (outTm)
) DEFAULT CHARSET=utf8mb4;

-- 计次车进出场历史记录（列同 NumCdInOutInfoTemp，statDate 归档时间）
CREATE TABLE NumCdInOutInfoHis (
  id int NOT NULL AUTO_INCREMENT PRIMARY KEY,
  cdId varchar(50) NOT NULL DEFAULT '',
  serialNum varchar(100) NOT NULL DEFAULT '',
  inTm datetime NULL,
  outTm datetime NULL,
  inDevAdr varchar(50) NOT NULL DEFAULT '',
  outDevAdr varchar(50) NOT NULL DEFAULT '',
  inUserCode varchar(50) NOT NULL DEFAULT '',
  outUserCode varchar(50) NOT NULL DEFAULT '',
  inPic varchar(500) NOT NULL DEFAULT '',
  outPic varchar(500) NOT NULL DEFAULT '',
  inCarNo varchar(50) NOT NULL DEFAULT '',
  outCarNo varchar(50) NOT NULL DEFAULT '',
  leaveTm int NOT NULL DEFAULT 0,
  dealTag int NOT NULL DEFAULT 0,
  remarks varchar(500) NOT NULL DEFAULT '',
  ParkID varchar(50) NOT NULL DEFAULT '',
  statDate datetime NULL,
  KEY ix_NumCdInOutInfoHis_serialNum (serialNum),
  KEY ix_NumCdInOutInfoHis_outTm (outTm)
) DEFAULT CHARSET=utf8mb4;

-- 储值车消费历史记录（列同 AddMonCdConsumeInfoPersonalTemp，statDate 归档时间）
CREATE TABLE AddMonCdConsumeInfoPersonalHis (
  id int NOT NULL AUTO_INCREMENT PRIMARY KEY,
  cdId varchar(50) NOT NULL DEFAULT '',
  serialNum varchar(100) NOT NULL DEFAULT '',
  inTm datetime NULL,
  outTm datetime NULL,
  inDevAdr varchar(50) NOT NULL DEFAULT '',
  outDevAdr varchar(50) NOT NULL DEFAULT '',
  inUserCode varchar(50) NOT NULL DEFAULT '',
  outUserCode varchar(50) NOT NULL DEFAULT '',
  dealTag int NOT NULL DEFAULT 0,
  isPerson int NOT NULL DEFAULT 0,
  leaveTm int NOT NULL DEFAULT 0,
  payMon decimal(10,2) NOT NULL DEFAULT 0,
  realPay decimal(10,2) NOT NULL DEFAULT 0,
  oddChange decimal(10,2) NOT NULL DEFAULT 0,
  payPcAdr varchar(50) NOT NULL DEFAULT '',
  inCarNo varchar(50) NOT NULL DEFAULT '',
  outCarNo varchar(50) NOT NULL DEFAULT '',
  inPic varchar(500) NOT NULL DEFAULT '',
  outPic varchar(500) NOT NULL DEFAULT '',
  statDate datetime NULL,
  KEY ix_AddMonCdConsumeInfoPersonalHis_serialNum (serialNum),
  KEY ix_AddMonCdConsumeInfoPersonalHis_outTm (outTm)
) DEFAULT CHARSET=utf8mb4;

-- 月租车防潜回历史记录（列同 MonCdPassbackInOutInfoTemp，statDate 归档时间）
CREATE TABLE MonCdPassbackInOutInfoHis (
  id int NOT NULL AUTO_INCREMENT PRIMARY KEY,
  cdId varchar(50) NOT NULL DEFAULT '',
  serialNum varchar(100) NOT NULL DEFAULT '',
  dealTm datetime NULL,
  dealDevAdr varchar(50) NOT NULL DEFAULT '',
  userCode varchar(50) NOT NULL DEFAULT '',
  statDate datetime NULL,
  KEY ix_MonCdPassbackInOutInfoHis_dealTm (dealTm)
) DEFAULT CHARSET=utf8mb4;

-- 计次车防潜回历史记录（列同 NumCdPassbackInOutInfoTemp，statDate 归档时间）
CREATE TABLE NumCdPassbackInOutInfoHis (
  id int NOT NULL AUTO_INCREMENT PRIMARY KEY,
  cdId varchar(50) NOT NULL DEFAULT '',
  serialNum varchar(100) NOT NULL DEFAULT '',
  dealTm datetime NULL,
  dealDevAdr varchar(50) NOT NULL DEFAULT '',
  userCode varchar(50) NOT NULL DEFAULT '',
  statDate datetime NULL,
  KEY ix_NumCdPassbackInOutInfoHis_dealTm (dealTm)
) DEFAULT CHARSET=utf8mb4;

-- 市民车免费通行历史记录（列同 CitizenInOutInfoTemp，无 dealTag/statTag，statDate 归档时间）
CREATE TABLE CitizenInOutInfoHis (
  id int NOT NULL AUTO_INCREMENT PRIMARY KEY,
  cd_id varchar(50) NOT NULL DEFAULT '',
  serialNum varchar(100) NOT NULL DEFAULT '',
  inTm datetime NULL,
  inPic varchar(500) NOT NULL DEFAULT '',
  phone varchar(50) NOT NULL DEFAULT '',
  inCarNo varchar(50) NOT NULL DEFAULT '',
  inDevAdr varchar(50) NOT NULL DEFAULT '',
  inUserCode varchar(50) NOT NULL DEFAULT '',
  outTm datetime NULL,
  outPic varchar(500) NOT NULL DEFAULT '',
  outCarNo varchar(50) NOT NULL DEFAULT '',
  outDevAdr varchar(50) NOT NULL DEFAULT '',
  outUserCode varchar(50) NOT NULL DEFAULT '',
  leaveTm int NOT NULL DEFAULT 0,
  shouldPay decimal(12,2) NOT NULL DEFAULT 0,
  realPay decimal(12,2) NOT NULL DEFAULT 0,
  cashierCode varchar(50) NOT NULL DEFAULT '',
  payTm datetime NULL,
  payPcAdr varchar(50) NOT NULL DEFAULT '',
  remarks varchar(200) NOT NULL DEFAULT '',
  statDate datetime NULL,
  KEY ix_CitizenInOutInfoHis_serialNum (serialNum),
  KEY ix_CitizenInOutInfoHis_outTm (outTm)
) DEFAULT CHARSET=utf8mb4;

-- VIP 车进出场历史记录（列同 VIPCdInOutInfoTemp，statDate 归档时间）
CREATE TABLE VIPCdInOutInfoHis (
  id int NOT NULL AUTO_INCREMENT PRIMARY KEY,
  cd_id varchar(50) NOT NULL DEFAULT '',
  serialNum varchar(100) NOT NULL DEFAULT '',
  inTm datetime NULL,
  inPic varchar(500) NOT NULL DEFAULT '',
  inCarNo varchar(50) NOT NULL DEFAULT '',
  inDevAdr varchar(50) NOT NULL DEFAULT '',
  inUserCode varchar(50) NOT NULL DEFAULT '',
  outTm datetime NULL,
  outPic varchar(500) NOT NULL DEFAULT '',
  outCarNo varchar(50) NOT NULL DEFAULT '',
  outDevAdr varchar(50) NOT NULL DEFAULT '',
  outUserCode varchar(50) NOT NULL DEFAULT '',
  shouldPay decimal(12,2) NOT NULL DEFAULT 0,
  realPay decimal(12,2) NOT NULL DEFAULT 0,
  dealTag int NOT NULL DEFAULT 0,
  ParkID varchar(50) NOT NULL DEFAULT '',
  statDate datetime NULL,
  KEY ix_VIPCdInOutInfoHis_serialNum (serialNum),
  KEY ix_VIPCdInOutInfoHis_outTm (outTm)
) DEFAULT CHARSET=utf8mb4;

-- 临时车交班记录（ChgeUserInfo.TmpChangeUserOperate / AddTmpShift 写入）：userCode 交班人，bgnTm 上班时间，chgeTime 交班时间；金额为本班临时车收费
CREATE TABLE ChgeTmpUserInfo (
  id int NOT NULL AUTO_INCREMENT PRIMARY KEY,
  userCode varchar(50) NOT NULL DEFAULT '',
  pcAdr varchar(50) NOT NULL DEFAULT '',
  bgnTm datetime NULL,
  chgeTime datetime NOT NULL,
  tmpCarNum int NOT NULL DEFAULT 0,
  shouldPay decimal(12,2) NOT NULL DEFAULT 0,
  realPay decimal(12,2) NOT NULL DEFAULT 0,
  cashPay decimal(12,2) NOT NULL DEFAULT 0,
  otherPay decimal(12,2) NOT NULL DEFAULT 0,
  couponMon decimal(12,2) NOT NULL DEFAULT 0,
  KEY ix_ChgeTmpUserInfo_userCode (userCode, chgeTime)
) DEFAULT CHARSET=utf8mb4;

-- 日结对应的临时车交易统计（城市临停记录）：DayEndID 为 DayStatInfo.id；tckNum 缴费笔数，tmpCarNum 出场临时车数
CREATE TABLE DayTckInfo (
  id int NOT NULL AUTO_INCREMENT PRIMARY KEY,
  DayEndID int NOT NULL DEFAULT 0,
  bgnTm datetime NULL,
  endTm datetime NULL,
  tmpCarNum int NOT NULL DEFAULT 0,
  tckNum int NOT NULL DEFAULT 0,
  shouldPay decimal(12,2) NOT NULL DEFAULT 0,
  realPay decimal(12,2) NOT NULL DEFAULT 0,
  couponMon decimal(12,2) NOT NULL DEFAULT 0,
  addTm datetime NULL,
  KEY ix_DayTckInfo_DayEndID (DayEndID)
) DEFAULT CHARSET=utf8mb4;

-- 路内收费员（采集器）操作日志
CREATE TABLE catc_t_collector_operationLog (
  id int NOT NULL AUTO_INCREMENT PRIMARY KEY,
  collector_code varchar(50) NOT NULL DEFAULT '',
  plateno varchar(20) NOT NULL DEFAULT '',
  operation_type int NOT NULL DEFAULT 0,
  operation_content varchar(500) NOT NULL DEFAULT '',
  operation_time datetime NULL,
  ParkID varchar(50) NOT NULL DEFAULT '',
  KEY ix_catc_t_collector_operationLog_time (operation_time)
) DEFAULT CHARSET=utf8mb4;

-- 缴费机纸币找零箱加钞历史记录（列同 add_mon_to_cash_out_dev_info_tmp）
CREATE TABLE add_mon_to_cash_out_dev_info_his LIKE add_mon_to_cash_out_dev_info_tmp;
-- 缴费机硬币找零器加币历史记录（列同 add_mon_to_coin_dev_info_tmp）
CREATE TABLE add_mon_to_coin_dev_info_his LIKE add_mon_to_coin_dev_info_tmp;
-- 缴费机纸币收币箱清箱历史记录（列同 clear_cash_in_dev_info_tmp）
CREATE TABLE clear_cash_in_dev_info_his LIKE clear_cash_in_dev_info_tmp;
-- 缴费机纸币找零箱清箱历史记录（列同 clear_cash_out_dev_info_tmp）
CREATE TABLE clear_cash_out_dev_info_his LIKE clear_cash_out_dev_info_tmp;
-- 缴费机硬币清币历史记录（列同 clear_coin_dev_info_tmp）
CREATE TABLE clear_coin_dev_info_his LIKE clear_coin_dev_info_tmp;

-- 出入种类日统计（reportsBusiness.AddEntranceExit 生成）：entranceExit 0 入场 1 出场，kd 车类，num 车次
CREATE TABLE EntranceExitReport (
  id int NOT NULL AUTO_INCREMENT PRIMARY KEY,
  dater date NOT NULL,
  devAdr varchar(50) NOT NULL DEFAULT '',
  entranceExit int NOT NULL DEFAULT 0,
  kd varchar(20) NOT NULL DEFAULT '',
  num int NOT NULL DEFAULT 0,
  KEY ix_EntranceExitReport_dater (dater)
) DEFAULT CHARSET=utf8mb4;

-- 月票续费按种类统计（reportsBusiness.AddAddmonReport/AddAddmonDayReport 生成）：dater 为 yyyy-MM 或 yyyy-MM-dd
CREATE TABLE AddmonReport (
  id int NOT NULL AUTO_INCREMENT PRIMARY KEY,
  dater varchar(10) NOT NULL DEFAULT '',
  kd_id int NOT NULL DEFAULT 0,
  num int NOT NULL DEFAULT 0,
  shouldPay decimal(12,2) NOT NULL DEFAULT 0,
  realPay decimal(12,2) NOT NULL DEFAULT 0,
  KEY ix_AddmonReport_dater (dater)
) DEFAULT CHARSET=utf8mb4;

-- 第三方推送平台（ServerID 平台标识，Url 接口地址，AddMessage1..3 平台参数：如互助平台 AddMessage1 用户名、AddMessage3 平台车场ID）
CREATE TABLE PushServerInfo (
  id int NOT NULL AUTO_INCREMENT,
  ServerID varchar(50) NOT NULL DEFAULT '',
  ServerName varchar(100) NOT NULL DEFAULT '',
  Url varchar(255) NOT NULL DEFAULT '',
  AddMessage1 varchar(255) NOT NULL DEFAULT '',
  AddMessage2 varchar(255) NOT NULL DEFAULT '',
  AddMessage3 varchar(255) NOT NULL DEFAULT '',
  PRIMARY KEY (id),
  UNIQUE KEY ux_PushServerInfo_ServerID (ServerID)
) DEFAULT CHARSET=utf8mb4;

-- 车场在推送平台的注册（PushParkID 主键号，ParkinglotId 平台泊位/车场号，Token/EncryptionType/DecryptionKey/ValidTime 平台鉴权）
CREATE TABLE PushParkInfo (
  id int NOT NULL AUTO_INCREMENT,
  PushParkID varchar(50) NOT NULL DEFAULT '',
  ParkID varchar(50) NOT NULL DEFAULT '',
  ServerID varchar(50) NOT NULL DEFAULT '',
  ParkinglotId varchar(100) NOT NULL DEFAULT '',
  Token varchar(500) NOT NULL DEFAULT '',
  EncryptionType int NOT NULL DEFAULT 0,
  DecryptionKey varchar(500) NOT NULL DEFAULT '',
  ValidTime datetime NULL,
  AddMessage1 varchar(255) NOT NULL DEFAULT '',
  AddMessage2 varchar(255) NOT NULL DEFAULT '',
  AddMessage3 varchar(255) NOT NULL DEFAULT '',
  PRIMARY KEY (id),
  KEY ix_PushParkInfo_PushParkID (PushParkID),
  KEY ix_PushParkInfo_Park (ParkID, ServerID),
  KEY ix_PushParkInfo_lot (ParkinglotId, ServerID)
) DEFAULT CHARSET=utf8mb4;

-- 推送开关：平台 ServerID 对表 PushTableName 推送类型 PushType（0 全部，1 数据项）
CREATE TABLE PushOperateInfo (
  id int NOT NULL AUTO_INCREMENT,
  ServerID varchar(50) NOT NULL DEFAULT '',
  PushTableName varchar(100) NOT NULL DEFAULT '',
  PushType int NOT NULL DEFAULT 0,
  PRIMARY KEY (id),
  KEY ix_PushOperateInfo (ServerID, PushTableName, PushType)
) DEFAULT CHARSET=utf8mb4;

-- 待推送数据：表 PushTableName 中键 PushKey 的行待推送到平台 ServerID（推送成功后删除）
CREATE TABLE PushInfoDetail (
  id int NOT NULL AUTO_INCREMENT,
  ServerID varchar(50) NOT NULL DEFAULT '',
  ParkID varchar(50) NOT NULL DEFAULT '',
  PushID varchar(100) NOT NULL DEFAULT '',
  InsertTm datetime NULL,
  PushTableName varchar(100) NOT NULL DEFAULT '',
  PushType int NOT NULL DEFAULT 0,
  PushKey varchar(100) NOT NULL DEFAULT '',
  AddMessage1 varchar(500) NOT NULL DEFAULT '',
  AddMessage2 varchar(500) NOT NULL DEFAULT '',
  AddMessage3 varchar(500) NOT NULL DEFAULT '',
  PRIMARY KEY (id),
  KEY ix_PushInfoDetail (PushTableName, PushType, ServerID, InsertTm)
) DEFAULT CHARSET=utf8mb4;

-- 推送历史（列同 PushInfoDetail，PushTm 推送时间；PushID 为键）
CREATE TABLE PushInfoDetailHis (
  id int NOT NULL AUTO_INCREMENT,
  ServerID varchar(50) NOT NULL DEFAULT '',
  ParkID varchar(50) NOT NULL DEFAULT '',
  PushID varchar(100) NOT NULL DEFAULT '',
  InsertTm datetime NULL,
  PushTableName varchar(100) NOT NULL DEFAULT '',
  PushType int NOT NULL DEFAULT 0,
  PushKey varchar(100) NOT NULL DEFAULT '',
  AddMessage1 varchar(500) NOT NULL DEFAULT '',
  AddMessage2 varchar(500) NOT NULL DEFAULT '',
  AddMessage3 varchar(500) NOT NULL DEFAULT '',
  PushTm datetime NULL,
  PRIMARY KEY (id),
  KEY ix_PushInfoDetailHis_PushID (PushID)
) DEFAULT CHARSET=utf8mb4;

-- 银联对账单明细（FTP 下载的对账文件每行一笔；OrderNo 为缴费流水号 serialNum；终端号+批次号+凭证号+交易日期相同的只存一次）
CREATE TABLE UnionPayInfo (
  id int NOT NULL AUTO_INCREMENT,
  TerminalNumber varchar(50) NOT NULL DEFAULT '',
  IssName varchar(100) NOT NULL DEFAULT '',
  CardType varchar(50) NOT NULL DEFAULT '',
  CardNumber varchar(50) NOT NULL DEFAULT '',
  TransDate varchar(20) NOT NULL DEFAULT '',
  TransTime varchar(20) NOT NULL DEFAULT '',
  TransType varchar(50) NOT NULL DEFAULT '',
  AuthNumber varchar(50) NOT NULL DEFAULT '',
  Amount decimal(10,2) NOT NULL DEFAULT 0,
  Tips varchar(50) NOT NULL DEFAULT '',
  Period varchar(50) NOT NULL DEFAULT '',
  BankCharge varchar(50) NOT NULL DEFAULT '',
  ReturnCharge varchar(50) NOT NULL DEFAULT '',
  AccountAmount varchar(50) NOT NULL DEFAULT '',
  PosTraceNumber varchar(50) NOT NULL DEFAULT '',
  BatchNumber varchar(50) NOT NULL DEFAULT '',
  Acquirer varchar(100) NOT NULL DEFAULT '',
  Account varchar(100) NOT NULL DEFAULT '',
  OrderNo varchar(100) NOT NULL DEFAULT '',
  DeskNo varchar(50) NOT NULL DEFAULT '',
  PosNo varchar(50) NOT NULL DEFAULT '',
  ReferenceNo varchar(50) NOT NULL DEFAULT '',
  PRIMARY KEY (id),
  UNIQUE KEY ux_UnionPayInfo_trans (TerminalNumber, BatchNumber, PosTraceNumber, TransDate),
  KEY ix_UnionPayInfo_OrderNo (OrderNo)
) DEFAULT CHARSET=utf8mb4;

-- 银联对账结果（AccountDate yyyy-MM-dd；UnionAmount 银联金额，PayAmount 缴费记录实收合计；AccountState 1 一致，2 金额不符，3 无缴费记录）
CREATE TABLE UnionPayAccount (
  id int NOT NULL AUTO_INCREMENT,
  AccountDate varchar(10) NOT NULL DEFAULT '',
  OrderNo varchar(100) NOT NULL DEFAULT '',
  TerminalNumber varchar(50) NOT NULL DEFAULT '',
  PosTraceNumber varchar(50) NOT NULL DEFAULT '',
  ReferenceNo varchar(50) NOT NULL DEFAULT '',
  UnionAmount decimal(10,2) NOT NULL DEFAULT 0,
  PayAmount decimal(10,2) NULL,
  AccountState int NOT NULL DEFAULT 0,
  AccountTm datetime NULL,
  PRIMARY KEY (id),
  KEY ix_UnionPayAccount_AccountDate (AccountDate)
) DEFAULT CHARSET=utf8mb4;

-- 缴费机银行卡（ATM）缴费记录（serialNum 为缴费流水号，Deal_tag 1 成功 0 失败，printSlip 是否打印小票）
CREATE TABLE receive_atm_info_tmp (
  id int NOT NULL AUTO_INCREMENT,
  devAdr varchar(50) NOT NULL DEFAULT '',
  cdKd varchar(50) NOT NULL DEFAULT '',
  cdNum varchar(50) NOT NULL DEFAULT '',
  dealMon decimal(10,2) NOT NULL DEFAULT 0,
  dealTm datetime NULL,
  serialNum varchar(100) NOT NULL DEFAULT '',
  printSlip int NOT NULL DEFAULT 0,
  CardPlan varchar(50) NOT NULL DEFAULT '',
  CardBin varchar(50) NOT NULL DEFAULT '',
  EntryMode varchar(50) NOT NULL DEFAULT '',
  Deal_add_msg varchar(100) NOT NULL DEFAULT '',
  Deal_tag int NOT NULL DEFAULT 0,
  PRIMARY KEY (id),
  KEY ix_receive_atm_info_tmp_serialNum (serialNum)
) DEFAULT CHARSET=utf8mb4;

-- 缴费机一笔交易按面额的收币记录（devAdr 缴费机编号，dealTm 交易时间，denominationID 见 Denomination）
CREATE TABLE receive_cash_info_tmp (
  id int NOT NULL AUTO_INCREMENT,
  uCode varchar(50) NOT NULL DEFAULT '',
  devAdr varchar(50) NOT NULL DEFAULT '',
  denominationID varchar(50) NOT NULL DEFAULT '',
  count int NOT NULL DEFAULT 0,
  dealTm datetime NOT NULL,
  totalAmount decimal(18,2) NOT NULL DEFAULT 0,
  PRIMARY KEY (id),
  KEY ix_receive_cash_info_tmp_dev (devAdr, dealTm)
) DEFAULT CHARSET=utf8mb4;

-- 缴费机一笔交易按面额的找零记录（列同 receive_cash_info_tmp）
CREATE TABLE send_cash_info_tmp LIKE receive_cash_info_tmp;

-- STI 银行卡终端缴费记录（receiptNo 为缴费流水号，devAdr 为缴费机所在车道）
CREATE TABLE STIPayInfo (
  id int NOT NULL AUTO_INCREMENT,
  cardNo varchar(50) NOT NULL DEFAULT '',
  receiptNo varchar(100) NOT NULL DEFAULT '',
  devAdr varchar(50) NOT NULL DEFAULT '',
  terminalId varchar(50) NOT NULL DEFAULT '',
  mid varchar(50) NOT NULL DEFAULT '',
  amount decimal(10,2) NOT NULL DEFAULT 0,
  addMsg1 varchar(100) NOT NULL DEFAULT '',
  addMsg2 varchar(100) NOT NULL DEFAULT '',
  addMsg3 varchar(100) NOT NULL DEFAULT '',
  dealTm datetime NOT NULL,
  PRIMARY KEY (id),
  KEY ix_STIPayInfo_receiptNo (receiptNo)
) DEFAULT CHARSET=utf8mb4;

-- 种子数据：启动所需的车场（addr、UnSenseServer 为本机 ip:port，车场设置界面按 ':' 拆分读取），及超级管理员 001（密码 123456）
INSERT INTO Park (name, addr, phone, PMSID, UnSenseServer) VALUES ('PMS', '127.0.0.1:9000', ':::', 'P0001', '127.0.0.1:9001');
INSERT INTO Employments (uCode, uName, uPwd, isAdmin) VALUES ('001', '管理员', '123456', 1);
-- 种子数据：车场 P0001 的系统显示设置（150 位功能开关，第17、39位恒为1，与 MySetting.SaveSetting 一致；上传设置 19 项全0）
INSERT INTO SysShow (sysType, chgeUserInfo, ParkID) VALUES (CONCAT(REPEAT('0', 17), '1', REPEAT('0', 21), '1', REPEAT('0', 110)), REPEAT('0,', 19), 'P0001');
-- 种子数据：超级管理员 001 的模块权限（与 EmploymentsPro.UpdateUserPower 对 001 的默认值相同：全部为1）
INSERT INTO EmploymentPowInfo (uCode, sysMsg, hardwareMsg, businessMsg, areaMsg, userMsg, nowConsumeMsg, hisConsumeMsg, doLogMsg, dayCash, dataMng, special) VALUES ('001', '1111111111', '1111111111', '1111111111', '1111111111', '1111111111', '1111111111', '1111111111', '1111111111', '1111111111', '1111111111', '1111111111');
-- 种子行：票号计数的唯一一行（GetTicketCode/ParkInfo/DiscountPro 读写 Rows[0]，无此行时取票号会失败）
INSERT INTO InitTktInfo (code, tckNum, imageAdr, isStat, discountNum, currencySymbol) VALUES ('', 1, '', 0, 1, '');
-- 种子行：车场 P0001 的休息日设置（星期一至星期日全为0，RestID 如 RestDayInfoSqlHandle.Add 生成；储值卡、收费读 Rows[0]，车场设置界面显示并编辑此行）
INSERT INTO RestDayInfo (RestID, ParkID) VALUES (replace(uuid(), '-', ''), 'P0001');
